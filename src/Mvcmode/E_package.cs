namespace Mvcmode
{
    /// <summary>A subscription package (e_package); Startdate and Enddate give the issue dates it lets a reader read.</summary>
    public class E_package
    {
        public int Id { get; set; }
        public string Pname { get; set; }
        public decimal Pfee { get; set; }
        public string Pdes { get; set; }
        public int Daypre { get; set; }
        public string Daypredes { get; set; }
        public int Daynext { get; set; }
        public string Daynextdes { get; set; }
        public string Pfixed { get; set; }
        public int Sortid { get; set; }
        public string Startdate { get; set; }
        public string Enddate { get; set; }
    }
}
