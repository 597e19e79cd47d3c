using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The management menu tree (mvc_adminmenu); ids are given by the code.</summary>
    public class Mvc_adminmenu
    {
        public static int Maxid()
        {
            return DB.ExecuteScalar("select max(id) from mvc_adminmenu", null);
        }

        /// <summary>Sets an entry's parentpath: its parent's path followed by the parent's id ("0" at the root).</summary>
        public void UpdateParentpath(int id)
        {
            Treepath.Update("mvc_adminmenu", "id", id);
        }
    }
}
