/*
 * Merges several OSM files into one document. MergeFile and MergeFileAsync load each existing path
 * with OsmXmlReader and pass the list to MergeObject or MergeObjectAsync. Those concatenate the
 * nodes, ways and relations, drop repeats and union the bounds. Repeats are judged by the Id-only
 * equality the element classes define, so when two files hold the same Id, the copy from the
 * earlier file is kept.
 */
using JALRINIX.OSM.Extensions;
using JALRINIX.OSM.Geography;
using JALRINIX.OSM.IO;

namespace JALRINIX.OSM.Model
{

    public partial class OsmDocument
    {

        private static OsmDocument MergeObject(List<OsmDocument> OSMObjectList)
        {
            List<OsmWay> Ways = new List<OsmWay>();
            List<OsmRelation> Relations = new List<OsmRelation>();
            List<OsmNode> Nodes = new List<OsmNode>();
            // Union starts from Empty, which it skips, so the merged box holds only the inputs' bounds.
            LatLngBound bound = LatLngBound.Empty;
            for (int i = 0; i < OSMObjectList.Count; i++)
            {
                var item = OSMObjectList[i];
                Ways.AddRange(item.Ways);
                Relations.AddRange(item.Relations);
                Nodes.AddRange(item.Nodes);
                // An input without a bounds element gives Empty, which leaves the box unchanged.
                bound = bound.Union(item.Bounds!.ToLatLngBound());
            }
            // Distinct keeps the first occurrence of each Id in input order, whatever tags or
            // coordinates the later copies carry.
            Ways = Ways.Distinct().ToList();
            Relations = Relations.Distinct().ToList();
            Nodes = Nodes.Distinct().ToList();
            // Version, Generator and Attributes are not carried over, so the result has the
            // defaults 0.6, null and an empty dictionary.
            return new OsmDocument()
            {
                Ways = Ways,
                Relations = Relations,
                Nodes = Nodes,
                Bounds = bound.ToOsmBounds()
            };
        }

        private static async Task<OsmDocument?> MergeObjectAsync(List<OsmDocument> OSMObjectList)
        {
            List<OsmWay> Ways = new List<OsmWay>();
            List<OsmRelation> Relations = new List<OsmRelation>();
            List<OsmNode> Nodes = new List<OsmNode>();
            LatLngBound Bound = LatLngBound.Empty;
            OsmDocument? file = null;

            // Runs the same loop as MergeObject on a thread-pool thread. The lambda reassigns the
            // captured locals, and file is read only after the await completes.
            await Task.Run(() =>
            {
                for (int i = 0; i < OSMObjectList.Count; i++)
                {
                    var item = OSMObjectList[i];
                    Ways.AddRange(item.Ways);
                    Relations.AddRange(item.Relations);
                    Nodes.AddRange(item.Nodes);
                    Bound = Bound.Union(item.Bounds!.ToLatLngBound());
                }
                Ways = Ways.Distinct().ToList();
                Relations = Relations.Distinct().ToList();
                Nodes = Nodes.Distinct().ToList();
                file = new OsmDocument()
                {
                    Ways = Ways,
                    Relations = Relations,
                    Nodes = Nodes,
                    Bounds = Bound.ToOsmBounds()
                };
            });
            return file;
        }

        /// <summary>
        /// 合并OSM文件
        /// </summary>
        /// <param name="FilePaths">OSM文件集合</param>
        /// <returns>返回合并后的OSM文件</returns>
        public static OsmDocument MergeFile(List<string> FilePaths)
        {
            if (FilePaths.Count == 0)
            {
                // An empty path list returns a bare document with Bounds null and skips the merge.
                return new OsmDocument();
            }
            List<OsmDocument> OSMObjectList = new List<OsmDocument>();
            for (int i = 0; i < FilePaths.Count; i++)
            {
                // Paths that do not exist are skipped silently. If none exist, the merge runs over
                // an empty list and returns a document with no elements.
                if (File.Exists(FilePaths[i]))
                {
                    OSMObjectList.Add(OsmXmlReader.Load(FilePaths[i]));
                }
            }
            return MergeObject(OSMObjectList);
        }



        /// <summary>
        /// 合并OSM文件
        /// </summary>
        /// <param name="FilePaths">OSM文件集合</param>
        /// <returns>返回合并后的OSM文件</returns>
        public static async Task<OsmDocument?> MergeFileAsync(List<string> FilePaths)
        {
            if (FilePaths.Count == 0)
            {
                return new OsmDocument();
            }
            List<OsmDocument> OSMObjectList = new List<OsmDocument>();
            for (int i = 0; i < FilePaths.Count; i++)
            {
                if (File.Exists(FilePaths[i]))
                {
                    // Files are read synchronously on the calling thread; only the merge itself is
                    // moved off it by MergeObjectAsync.
                    OSMObjectList.Add(OsmXmlReader.Load(FilePaths[i]));
                }
            }
            return await MergeObjectAsync(OSMObjectList);
        }


    }
}
