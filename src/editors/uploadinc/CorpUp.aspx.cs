namespace Obvavo.editors.uploadinc
{
    /// <summary>Up for an about section's text: the picture is recorded in mvc_corppic (CorpUpcon).</summary>
    public class CorpUp : Up
    {
        protected override int Insert(string path)
        {
            return new Mvcbll.Mvc_corppic().Insert(path);
        }
    }
}
