/*
 * Tests the shared library's product file round trip, using files made in each test's own
 * temporary folder. Frame and Ints build raw capture frames and integer streams. Pack writes a
 * recording folder, turns each file into a block with its reader, and builds one product file from
 * the eight blocks. The tests then split that file back into blocks, write the blocks out with the
 * writers, and edit blocks through the DAOs. They also check that the splitter and reader reject
 * counts and sizes that run past the end of the data. SkipFrame is static on two encoders, so the
 * test that sets it resets it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CallaVio.ATV.Shared;
using Xunit;

/// <summary>
/// The library's jobs (pack, open, unpack, edit) and the rules they rest on, on files in a temporary folder.
/// One class, so the static SkipFrame settings never change under another test.
/// </summary>
public class LibraryTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh folder, which Dispose
    /// removes with all its contents.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory("atv").FullName;

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// One 414-byte capture frame: timestamp, 13 skipped bytes, 20 bones of X Y Z W and 2 skipped bytes,
    /// 6 action points, 1 skipped byte, three rotations. Skipped bytes are 0xEE.
    /// </summary>
    private static byte[] Frame(float _time)
    {
        // Worked size: 4 for the timestamp, plus 13, plus 20 × (4 floats × 4 + 2) = 360, plus 6 ×
        // 4 = 24, plus 1, plus 3 × 4 = 12, gives 414 bytes. This is the AtvConst.SIZE_FRAME_ANIM
        // checked below.
        MemoryStream stream = new MemoryStream();
        BinaryWriter w = new BinaryWriter(stream);
        w.Write(_time);
        w.Write(Enumerable.Repeat((byte)0xEE, 13).ToArray());
        for (int j = 0; j < 20; j++) {
            // Bone j carries j + 0.1, j + 0.2, j + 0.3 and W = 1, so bone 5 reads X 5.1 and Z 5.3.
            w.Write(j + 0.1f); w.Write(j + 0.2f); w.Write(j + 0.3f); w.Write(1f); w.Write((ushort)0xEEEE);
        }
        for (int k = 0; k < 6; k++)
            w.Write(k * 0.5f);
        // One skipped byte, then the rotations X 10, Y 20 and Z 30.
        w.Write((byte)0xEE); w.Write(10f); w.Write(20f); w.Write(30f);
        return stream.ToArray();
    }

    private static byte[] Ints(params int[] _values)
    {
        // Each int becomes its four BitConverter bytes, kept in the order given.
        return _values.SelectMany(v => BitConverter.GetBytes(v)).ToArray();
    }

    /// <summary>
    /// Writes a recording folder (scene.xml, subtitle.xml, capture.anim of three frames, 1.jpg, 2.jpg,
    /// voice.ogg|mp3|wav), reads it with the readers and builds the product in the temporary folder.
    /// </summary>
    private string Pack()
    {
        string rec = Directory.CreateDirectory(Path.Combine(dir, "rec")).FullName;
        // The image track is written out of time order (6 s, then 0.5 s). Reading keeps the file's
        // order, so Items[0] has Index 2.
        File.WriteAllText(Path.Combine(rec, "scene.xml"), "<AtvBlock4CFG><SceneID>3</SceneID><PresenterID>7</PresenterID><Duration>12.5</Duration><Items>"
            + "<AtvImageTrackNode><Time>6</Time><Index>2</Index></AtvImageTrackNode><AtvImageTrackNode><Time>0.5</Time><Index>1</Index></AtvImageTrackNode></Items>"
            + "<Cameras><AtvCameraTrackNode><Time>1.5</Time><Index>4</Index></AtvCameraTrackNode></Cameras></AtvBlock4CFG>");
        File.WriteAllText(Path.Combine(rec, "subtitle.xml"), "<ArrayOfAtvSRTNode><AtvSRTNode><index>1</index><start>0.5</start><end>3</end>"
            + "<content>你好</content></AtvSRTNode></ArrayOfAtvSRTNode>");
        // Three frames at 0, 0.04 and 0.08 s. The SKL and FTK readers both read this same file.
        File.WriteAllBytes(Path.Combine(rec, "capture.anim"), Frame(0f).Concat(Frame(0.04f)).Concat(Frame(0.08f)).ToArray());
        File.WriteAllBytes(Path.Combine(rec, "1.jpg"), new byte[] { 1, 2, 3 });
        File.WriteAllBytes(Path.Combine(rec, "2.jpg"), new byte[] { 4, 5 });
        // Each voice file holds its own extension as text, so after a round trip the bytes show
        // which block they came from.
        foreach (string ext in new[] { "ogg", "mp3", "wav" })
            File.WriteAllText(Path.Combine(rec, "voice." + ext), ext);

        string capture = Path.Combine(rec, "capture.anim");
        Dictionary<AtvFileFormat, AtvIBlock> blocks = new Dictionary<AtvFileFormat, AtvIBlock>();
        blocks[AtvFileFormat.CFG] = new AtvReader4CFG().Read(new[] { Path.Combine(rec, "scene.xml") });
        blocks[AtvFileFormat.SRT] = new AtvReader4SRT().Read(new[] { Path.Combine(rec, "subtitle.xml") });
        blocks[AtvFileFormat.SKL] = new AtvReader4SKL().Read(new[] { capture });
        blocks[AtvFileFormat.FTK] = new AtvReader4FTK().Read(new[] { capture });
        // All .jpg files in the folder go into one JPG block.
        blocks[AtvFileFormat.JPG] = new AtvReader4JPG().Read(Directory.GetFiles(rec, "*.jpg"));
        blocks[AtvFileFormat.OGG] = new AtvReader4OGG().Read(new[] { Path.Combine(rec, "voice.ogg") });
        blocks[AtvFileFormat.MP3] = new AtvReader4MP3().Read(new[] { Path.Combine(rec, "voice.mp3") });
        blocks[AtvFileFormat.WAV] = new AtvReader4WAV().Read(new[] { Path.Combine(rec, "voice.wav") });

        AtvProductBuilder builder = new AtvProductBuilder();
        // Build returns null on success and leaves the product's path in FilePath.
        Assert.Null(builder.Build(new AtvRecordHeader { BlockCount = blocks.Count }, blocks, dir));
        return builder.FilePath;
    }

    [Fact]
    public void PackWritesTheHeaderThenEveryBlock()
    {
        byte[] bytes = File.ReadAllBytes(Pack());
        int offset = 0;
        // The header is version 9, then the block count 8.
        Assert.Equal(new[] { 9, 8 }, new[] { AtvReadHelper.ReadInt(bytes, ref offset), AtvReadHelper.ReadInt(bytes, ref offset) });
        List<int> tags = new List<int>();
        // Each block is a tag and a byte size followed by that many bytes. The size lets the loop
        // step over the payload.
        while (offset < bytes.Length) {
            tags.Add(AtvReadHelper.ReadInt(bytes, ref offset));
            int size = AtvReadHelper.ReadInt(bytes, ref offset);
            offset += size;
        }
        // The tags come in this fixed order, not the order the blocks were added to the
        // dictionary. The walk ends exactly at the end of the file.
        Assert.Equal(new[] { 5, 3, 4, 2, 6, 1, 7, 8 }, tags);
        Assert.Equal(bytes.Length, offset);
    }

    [Theory]
    [InlineData(9)]
    [InlineData(8)]
    public void OpenGivesBackWhatWasPacked(int _version)
    {
        byte[] bytes = File.ReadAllBytes(Pack());
        // Overwrites the version in the first four bytes, so both versions are split from one
        // file.
        BitConverter.GetBytes(_version).CopyTo(bytes, 0);
        AtvProductSplitter splitter = new AtvProductSplitter();
        Dictionary<AtvFileFormat, AtvIBlock> blocks = splitter.Split(bytes);

        AtvBlock4CFG cfg = (AtvBlock4CFG)blocks[AtvFileFormat.CFG];
        // Version and count come from the header. The image track keeps its file order: Index 2 at
        // 6 s, then Index 1 at 0.5 s.
        Assert.Equal(new[] { _version, 8, 3, 7, 2, 1 }, new[] { splitter.header.Version, splitter.header.BlockCount, cfg.SceneID, cfg.PresenterID, cfg.Items[0].Index, cfg.Items[1].Index });
        Assert.Equal(new[] { 12.5f, 6f, 0.5f }, new[] { cfg.Duration, cfg.Items[0].Time, cfg.Items[1].Time });
        // Version 9 is read with Decode_Ver9, any other with Decode: both give the camera track back.
        Assert.Equal(new[] { 1.5f }, cfg.Cameras.Select(c => c.Time));
        Assert.All(cfg.Cameras, c => Assert.Equal(4, c.Index));
        AtvSRTNode cue = ((AtvBlock4SRT)blocks[AtvFileFormat.SRT]).items.Single();
        Assert.Equal("1 0.5 3 你好", string.Join(" ", cue.index, cue.start, cue.end, cue.content));
        SKLFrameData skl = ((AtvBlock4SKL)blocks[AtvFileFormat.SKL]).Frames[2];
        // Frame 2 is the one at 0.08 s. Bone 5 gives X 5.1 and Z 5.3, as Frame wrote them.
        Assert.Equal(new[] { 0.08f, 5.1f, 5.3f }, new[] { skl.Timestamp, skl.BonesInfo[5].X, skl.BonesInfo[5].Z });
        FTKFrameData ftk = ((AtvBlock4FTK)blocks[AtvFileFormat.FTK]).Frames[2];
        // Action point 5 is 5 × 0.5 = 2.5, and RotationZ is the 30 written last.
        Assert.Equal(new[] { 0.08f, 2.5f, 30f }, new[] { ftk.Timestamp, ftk.ActionPoints[5], ftk.RotationZ });
        // FindByIndex goes by each picture's Index, so index 2 returns the bytes of 2.jpg.
        Assert.Equal(new byte[] { 4, 5 }, new AtvDAO4JPG((AtvBlock4JPG)blocks[AtvFileFormat.JPG]).FindByIndex(2).Bitstream);
        Assert.Equal("ogg mp3 wav", string.Join(" ", Encoding.ASCII.GetString(((AtvBlock4OGG)blocks[AtvFileFormat.OGG]).items[0].Bitstream),
            Encoding.ASCII.GetString(((AtvBlock4MP3)blocks[AtvFileFormat.MP3]).items[0].Bitstream), Encoding.ASCII.GetString(((AtvBlock4WAV)blocks[AtvFileFormat.WAV]).items[0].Bitstream)));
    }

    [Fact]
    public void UnpackWritesEachBlockWithItsWriter()
    {
        Dictionary<AtvFileFormat, AtvIBlock> blocks = new AtvProductSplitter().Split(File.ReadAllBytes(Pack()));
        string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
        // The CFG and SRT writers take a file path. The others take the folder and name their own
        // files.
        new AtvWriter4CFG().Write(blocks[AtvFileFormat.CFG], Path.Combine(outDir, "scene.xml"));
        new AtvWriter4SRT().Write(blocks[AtvFileFormat.SRT], Path.Combine(outDir, "subtitle.xml"));
        new AtvWriter4SKL().Write(blocks[AtvFileFormat.SKL], outDir);
        new AtvWriter4FTK().Write(blocks[AtvFileFormat.FTK], outDir);
        new AtvWriter4JPG().Write(blocks[AtvFileFormat.JPG], outDir);
        new AtvWriter4OGG().Write(blocks[AtvFileFormat.OGG], outDir);
        new AtvWriter4MP3().Write(blocks[AtvFileFormat.MP3], outDir);
        new AtvWriter4WAV().Write(blocks[AtvFileFormat.WAV], outDir);

        // Only seven files sit directly in the folder, none of them from the SKL or FTK writers.
        // Ordinal order puts "_" before lowercase letters.
        Assert.Equal(new[] { "_1.jpg", "_2.jpg", "_voice.mp3", "_voice.ogg", "_voice.wav", "scene.xml", "subtitle.xml" },
            Directory.GetFiles(outDir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
        Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(Path.Combine(outDir, "_2.jpg")));
        Assert.Equal("wav", File.ReadAllText(Path.Combine(outDir, "_voice.wav")));
        // Reading the written scene.xml back gives the same image and camera indexes.
        AtvBlock4CFG cfg = (AtvBlock4CFG)new AtvReader4CFG().Read(new[] { Path.Combine(outDir, "scene.xml") });
        Assert.Equal(new[] { 2, 1, 4 }, new[] { cfg.Items[0].Index, cfg.Items[1].Index, cfg.Cameras[0].Index });
        Assert.Equal("你好", ((AtvBlock4SRT)new AtvReader4SRT().Read(new[] { Path.Combine(outDir, "subtitle.xml") })).items[0].content);
    }

    [Fact]
    public void EditTimelinesAndSubtitles()
    {
        AtvDAO4CFG scene = new AtvDAO4CFG(new AtvBlock4CFG());
        scene.Add(new AtvImageTrackNode { Time = 5, Index = 2 });
        scene.Add(new AtvImageTrackNode { Time = 1, Index = 1 });
        scene.Add(new AtvCameraTrackNode { Time = 4, Index = 3 });
        scene.Add(new AtvCameraTrackNode { Time = 2, Index = 1 });
        // Sort orders each track by Time: images at 1 s (Index 1) and 5 s (Index 2), cameras at 2
        // s (Index 1) and 4 s (Index 3).
        scene.Sort();
        Assert.Equal(new[] { 1, 2, 1, 3 }, scene.block.Items.Select(n => n.Index).Concat(scene.block.Cameras.Select(n => n.Index)));
        scene.RemoveImage(5);
        // 1.995 removes the camera at 2 s, so removal does not need an exact time match.
        scene.RemoveCamera(1.995f);
        Assert.Equal(new[] { 1, 3 }, scene.block.Items.Select(n => n.Index).Concat(scene.block.Cameras.Select(n => n.Index)));

        AtvDAO4SRT subtitles = new AtvDAO4SRT(new AtvBlock4SRT());
        subtitles.Add(new AtvSRTNode { index = 2, start = 3 });
        subtitles.Add(new AtvSRTNode { index = 1, start = 0 });
        subtitles.Sort();
        // Remove takes a position in the sorted list. Position 1 holds the cue with index 2, so
        // the cue with index 1 remains.
        subtitles.Remove(1);
        Assert.Equal(1, subtitles.block.items.Single().index);
        subtitles.Remove(0);
        // Removing the last cue leaves items null, not an empty array.
        Assert.Null(subtitles.block.items);
        // Clear empties the cues, so the next Add, Sort and encode see only what comes after it.
        subtitles.Add(new AtvSRTNode { index = 3, start = 1 });
        subtitles.Clear();
        subtitles.Add(new AtvSRTNode { index = 4, start = 2 });
        subtitles.Sort();
        Assert.Equal(4, subtitles.block.items.Single().index);
        // The single cue also survives an encode and a decode.
        Assert.Equal(4, new AtvDecoder4SRT().Decode(new AtvEncoder4SRT().Encode(subtitles.block)).items.Single().index);

        AtvDAO4JPG pictures = new AtvDAO4JPG(new AtvBlock4JPG { items = new[] { new AtvJPGNode { Index = 1, Bitstream = new byte[1] }, new AtvJPGNode { Index = 2, Bitstream = new byte[2] } } });
        Assert.Equal(2, pictures.FindByIndex(2).Bitstream.Length);
        // An unknown index returns a node whose Bitstream is null, not a null node.
        Assert.Null(pictures.FindByIndex(9).Bitstream);
    }

    [Theory]
    [InlineData("Block size 4 exceeds the remaining 0 bytes.", 5, 4)]
    [InlineData("count: 1073741824", 5, 0, 3, 7, 0, 0x40000000)]
    [InlineData("count: 1", 5, 0, 3, 7, 0, 0, 1)]
    [InlineData("count: 2", 4, 0, 2)]
    [InlineData("count: 5", 4, 0, 1, 2, 5)]
    [InlineData("count: 3", 2, 0, 3)]
    [InlineData("count: 1", 2, 0, 1, 0, 1)]
    [InlineData("count: 1", 3, 0, 1)]
    [InlineData("count: 1", 6, 0, 1)]
    [InlineData("count: 4", 6, 0, 1, 1, 0, 0, 4)]
    public void CountPastTheDataThrows(string _message, int _tag, int _extra, params int[] _payload)
    {
        // Worked: the product is version 9, one block, the tag, a size of 4 bytes per payload int
        // plus _extra, then the payload. With tag 5, extra 4 and no payload, the size of 4 runs
        // past the 0 bytes left.
        byte[] product = Ints(new[] { 9, 1, _tag, _payload.Length * 4 + _extra }.Concat(_payload).ToArray());
        // Each case must throw an InvalidDataException whose message ends with the expected text.
        Assert.EndsWith(_message, Assert.Throws<InvalidDataException>(() => new AtvProductSplitter().Split(product)).Message);
    }

    [Fact]
    public void ReadBytesPastTheDataThrows()
    {
        int offset = 2;
        // Offset 2 plus 3 bytes runs past the end of the 4-byte array.
        Assert.Throws<ArgumentOutOfRangeException>(() => AtvReadHelper.ReadBytes(new byte[4], ref offset, 3));
    }

    [Fact]
    public void UnknownBlockTagIsSkipped()
    {
        // Worked: version 9 with two blocks. Tag 99, size 4, payload -1 is skipped whole, then tag
        // 6, size 4, payload 0 is read as an SRT block with no cues.
        Dictionary<AtvFileFormat, AtvIBlock> blocks = new AtvProductSplitter().Split(Ints(9, 2, 99, 4, -1, 6, 4, 0));
        Assert.Equal(AtvFileFormat.SRT, blocks.Keys.Single());
        Assert.Empty(((AtvBlock4SRT)blocks[AtvFileFormat.SRT]).items);
    }

    [Fact]
    public void SkipFrameKeepsEveryNPlus1thFrame()
    {
        // Six frames with timestamps 0 to 5.
        byte[] capture = Enumerable.Range(0, 6).SelectMany(i => Frame(i)).ToArray();
        // With SkipFrame 2, each kept frame is followed by two dropped ones, so of frames 0 to 5
        // only 0 and 3 stay.
        AtvEncoder4SKL.SkipFrame = AtvEncoder4FTK.SkipFrame = 2;
        try {
            AtvBlock4SKL skl = new AtvDecoder4SKL().Decode(new AtvEncoder4SKL().Encode(new AtvReader4SKL().Parse(capture)));
            AtvBlock4FTK ftk = new AtvDecoder4FTK().Decode(new AtvEncoder4FTK().Encode(new AtvReader4FTK().Parse(capture)));
            Assert.Equal(new[] { 0f, 3f }, skl.Frames.Select(f => f.Timestamp));
            Assert.Equal(new[] { 0f, 3f }, ftk.Frames.Select(f => f.Timestamp));
        }
        finally {
            // Resetting in finally keeps a failing assert from leaving later encodes skipping
            // frames.
            AtvEncoder4SKL.SkipFrame = AtvEncoder4FTK.SkipFrame = 0;
        }
    }

    [Fact]
    public void CaptureFrameIsReadAsTheReadersSay()
    {
        // Two whole frames plus 207 trailing zero bytes, half a frame. The readers return only two
        // frames, so the short tail is not read as a frame.
        byte[] capture = Frame(1).Concat(Frame(2)).Concat(new byte[207]).ToArray();
        SKLFrameData[] skl = new AtvReader4SKL().Parse(capture).Frames;
        FTKFrameData[] ftk = new AtvReader4FTK().Parse(capture).Frames;

        Assert.Equal(414, AtvConst.SIZE_FRAME_ANIM);
        Assert.Equal(new[] { 1f, 2f, 1f, 2f }, skl.Select(f => f.Timestamp).Concat(ftk.Select(f => f.Timestamp)));
        BoneInfo bone = skl[1].BonesInfo[19];
        // A bone's Index comes from its position in the frame, 19 for the last of 20.
        Assert.Equal(new[] { 20, 19 }, new[] { skl[1].BonesInfo.Length, bone.Index });
        Assert.Equal(new[] { 19.1f, 19.2f, 19.3f, 1f }, new[] { bone.X, bone.Y, bone.Z, bone.W });
        // Frame 2's action points 0 to 2.5, followed by its rotations 10, 20 and 30.
        Assert.Equal(new[] { 0f, 0.5f, 1f, 1.5f, 2f, 2.5f, 10f, 20f, 30f }, ftk[1].ActionPoints.Concat(new[] { ftk[1].RotationX, ftk[1].RotationY, ftk[1].RotationZ }));
    }
}
