/*
 * Round-trips a mixed-script text through the gzip and snappy compressors, both raw and
 * Base64-wrapped. It also round-trips the Base64 codec on every length from 0 to 39 and checks a
 * package built from a list file. No client fixture is used.
 */
using System.IO;
using Galnevia.Common;
using Xunit;

public class CommonTests
{
    const string Text = "冒險者 adventurer = 1234567890 1234567890 1234567890";

    [Fact]
    public void GzipAndSnappyRoundTrips()
    {
        byte[] gzip = StringCompressor.GZipCompress(Text);
        Assert.Equal(new byte[] { 0x1F, 0x8B }, new[] { gzip[0], gzip[1] });
        Assert.Equal(Text, StringCompressor.GZipDecompress(gzip));
        Assert.Equal(Text, StringCompressor.GZipDecompressWithBase64(StringCompressor.GZipCompressWithBase64(Text)));
        // Bytes that are not gzip data come back as an empty string, not an exception.
        Assert.Equal("", StringCompressor.GZipDecompress(new byte[] { 1, 2, 3 }));

        byte[] snappy = StringCompressor.SnappyCompress(Text);
        Assert.Equal(Text, StringCompressor.SnappyDecompress(snappy));
        Assert.Equal(Text, StringCompressor.SnappyDecompressWithBase64(StringCompressor.SnappyCompressWithBase64(Text)));
    }

    [Fact]
    public void Base64UsesItsOwnTableAndRoundTripsEveryLength()
    {
        // The fixed expected string pins the encoder's table: a changed table fails here even
        // though the round trips below would still pass.
        Assert.Equal("Yp2FkpU=", Utils.Base64.Encode("hello"));
        for (int n = 0; n < 40; n++)
        {
            byte[] bytes = new byte[n];
            Utils.Random.NextBytes(bytes);
            Assert.Equal(bytes, Utils.Base64.Decode(Utils.Base64.Encode(bytes)));
        }
    }

    [Fact]
    public void PackageKeepsFilesAndTextsWholeAndHidesThem()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllBytes(Path.Combine(dir, "data.bin"), new byte[] { 9, 8, 7 });
        // Each list line is name=kind:value, with f: naming a file to embed and t: a text. The
        // text here holds its own '=' and a space, to show they survive the parse.
        File.WriteAllLines(Path.Combine(dir, "list.txt"), new[] { "bin=f:" + Path.Combine(dir, "data.bin"), "motd=t:a=b c" });

        Utils.Package.MakePackage(Path.Combine(dir, "list.txt"), Path.Combine(dir, "out.pak"));
        var package = Utils.Package.ReadPackage(Path.Combine(dir, "out.pak"));

        Assert.Equal(new byte[] { 9, 8, 7 }, package.GetBytes("bin"));
        Assert.Equal("a=b c", package.GetString("motd"));
        // The text must not appear as plain characters in the package file.
        Assert.DoesNotContain("a=b c", File.ReadAllText(Path.Combine(dir, "out.pak")));
    }
}
