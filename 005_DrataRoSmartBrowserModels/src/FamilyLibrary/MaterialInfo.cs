/*
 * Describes a material by UID, name and source document path. Id starts at -1 until it is
 * assigned.
 */
namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    public class MaterialInfo
    {
        public string UID { get; set; }
        public int Id = -1;
        public string Name { get; set; }
        public string DocumentFromPath { get; set; }
    }
}
