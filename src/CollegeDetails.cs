/*
 * One college record read from the results service; MainWindow shows its name and looks up its id.
 */
namespace PolygonMatcher
{
    public partial class CollegeDetails
    {
        public int id { get; set; }
        public string name { get; set; }
        public bool verified { get; set; }
        public string password { get; set; }
        public string googleID { get; set; }
    }
}
