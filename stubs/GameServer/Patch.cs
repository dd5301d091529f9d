// Stand-in for the game's patch server: the region file, the asset file list, the text and const
// data built from Assembly-CSharp/Data, and placeholder bodies for the other asset files.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using DivinaMProtocol.Common;
using Galnevia.Common;

namespace GameServer
{
    public class PatchFile
    {
        public byte[] Bytes;
        /// <summary>Set for the data files, which answer If-Modified-Since.</summary>
        public DateTime? LastModified;
    }

    public partial class Server
    {
        /// <summary>Path of the asset file list under the patch address (AssetManager.Initialize's fileListPath).</summary>
        public const string FileListPath = "filelist.txt";
        public static string DataFolder
        {
            get { return Path.Combine(RepoRoot, "Assembly-CSharp", "Data"); }
        }

        /// <summary>
        /// The file at a path under the patch address, or null: any other path with an extension
        /// gets a placeholder body.
        /// </summary>
        public PatchFile GetPatchFile(string path)
        {
            switch (path)
            {
                case "Region/DistributionSetting.bin":
                    return new PatchFile { Bytes = Gzip(Encoding.UTF8.GetBytes(RegionXml())) };
                case FileListPath:
                    return new PatchFile { Bytes = Encoding.UTF8.GetBytes(FileList()) };
                case "DN_TEXTDATA_JP.gpc_":
                    return Data("TextData", true);
                case "DN_CONSTDATA_JP.gpc_":
                    return Data("ConstData", true);
                case "pcz/DN_TEXTDATA_JP.pcz":
                    return Data("TextData", false);
                case "pcz/DN_CONSTDATA_JP.pcz":
                    return Data("ConstData", false);
            }
            return Path.HasExtension(path) ? new PatchFile { Bytes = Placeholder(path) } : null;
        }

        /// <summary>
        /// Two JP worlds whose login server is this stand-in (host and port, as the client stores
        /// it; the second names it localhost), open to this app version and client build.
        /// </summary>
        string RegionXml()
        {
            XElement World(int id, string name, string host)
            {
                return new XElement("WorldSetting",
                    new XElement("WorldName", name),
                    new XElement("WorldID", id),
                    new XElement("LoginServerUrl", host),
                    new XElement("Status", 2),
                    new XElement("AccessVersion", CommonData.AppVersion),
                    new XElement("AccessClientBuild", CommonData.ClientBuild),
                    new XElement("DownloadPCZ", 0));
            }
            return new XElement("RegionRoot", new XElement("RegionWorld", new XElement("RegionName", CommonData.Region_Name),
                World(1, "Local", Host), World(2, "Localhost", "localhost:" + new Uri(BaseUrl).Port))).ToString();
        }

        /// <summary>
        /// The client's AssetVersionParser format: the version, then "path TAB size TAB hash TAB patch".
        /// </summary>
        string FileList()
        {
            var text = new StringBuilder().Append(State.AssetVersion).Append('\n');
            foreach (AssetEntry asset in State.Assets)
            {
                byte[] body = Placeholder(asset.Path);
                text.Append(asset.Path).Append('\t').Append(body.Length).Append('\t').Append(Convert.ToHexString(MD5.HashData(body)))
                    .Append('\t').Append(asset.Patch ? "1" : "0").Append('\n');
            }
            return text.ToString();
        }

        static PatchFile Data(string folder, bool gzip)
        {
            string dir = Path.Combine(DataFolder, folder);
            DateTime time = Directory.GetFiles(dir, "*.tsv").Max(f => File.GetLastWriteTimeUtc(f));
            byte[] bytes = ConstDataBuilder.Build(dir);
            return new PatchFile { Bytes = gzip ? Gzip(bytes) : bytes, LastModified = time.AddTicks(-(time.Ticks % TimeSpan.TicksPerSecond)) };
        }

        static byte[] Placeholder(string path)
        {
            return Encoding.UTF8.GetBytes("placeholder " + path);
        }

        static byte[] Gzip(byte[] bytes)
        {
            var output = new MemoryStream();
            using (var zip = new GZipStream(output, CompressionLevel.Fastest))
            {
                zip.Write(bytes, 0, bytes.Length);
            }
            return output.ToArray();
        }
    }
}
