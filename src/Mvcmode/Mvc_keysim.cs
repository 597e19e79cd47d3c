/*
 * Carries a single keyword string as a plain settable property, unchecked.
 */
using System;

namespace Mvcmode
{
    /// <summary>One sensitive keyword.</summary>
    public class Mvc_keysim
    {
        public string Keysim { get; set; }
    }
}
