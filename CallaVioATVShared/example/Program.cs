using System;
using System.Collections.Generic;
using System.IO;
using CallaVio.ATV.Shared;

/// <summary>
/// The library's example: packs a recording folder into an .asd product, or unpacks one into files.
/// The folder holds scene.xml, subtitle.xml, capture.anim (414-byte frames), 1.jpg 2.jpg ... and voice.ogg|mp3|wav.
/// </summary>
public static class Program
{
    public static int Main(string[] _args)
    {
        if (_args.Length == 3 && _args[0] == "pack")
            return Pack(_args[1], _args[2]);
        if (_args.Length == 3 && _args[0] == "unpack")
            return Unpack(_args[1], _args[2]);

        Console.WriteLine("usage: pack FOLDER OUTDIR | unpack FILE.asd OUTDIR");
        return 1;
    }

    /// <summary>
    /// Reads whatever recording files are present and builds the product in _outDir.
    /// </summary>
    private static int Pack(string _dir, string _outDir)
    {
        Dictionary<AtvFileFormat, AtvIBlock> blocks = new Dictionary<AtvFileFormat, AtvIBlock>();
        string capture = Path.Combine(_dir, "capture.anim");

        Read(blocks, AtvFileFormat.CFG, new AtvReader4CFG(), Path.Combine(_dir, "scene.xml"));
        Read(blocks, AtvFileFormat.SRT, new AtvReader4SRT(), Path.Combine(_dir, "subtitle.xml"));
        Read(blocks, AtvFileFormat.SKL, new AtvReader4SKL(), capture);
        Read(blocks, AtvFileFormat.FTK, new AtvReader4FTK(), capture);
        Read(blocks, AtvFileFormat.JPG, new AtvReader4JPG(), Directory.GetFiles(_dir, "*.jpg"));
        Read(blocks, AtvFileFormat.OGG, new AtvReader4OGG(), Path.Combine(_dir, "voice.ogg"));
        Read(blocks, AtvFileFormat.MP3, new AtvReader4MP3(), Path.Combine(_dir, "voice.mp3"));
        Read(blocks, AtvFileFormat.WAV, new AtvReader4WAV(), Path.Combine(_dir, "voice.wav"));

        Directory.CreateDirectory(_outDir);
        AtvRecordHeader header = new AtvRecordHeader();
        header.BlockCount = blocks.Count;
        AtvProductBuilder builder = new AtvProductBuilder();
        string error = builder.Build(header, blocks, _outDir);
        Console.WriteLine(error ?? builder.FilePath);
        return error == null ? 0 : 1;
    }

    private static void Read(Dictionary<AtvFileFormat, AtvIBlock> _blocks, AtvFileFormat _format, AtvAbstractReader _reader, params string[] _paths)
    {
        if (_paths.Length > 0 && File.Exists(_paths[0])) {
            AtvIBlock block = _reader.Read(_paths);
            if (block != null)
                _blocks[_format] = block;
        }
    }

    /// <summary>
    /// Splits the product and writes each block with its writer: scene.xml, subtitle.xml, _N.jpg, _voice.*;
    /// the SKL and FTK writers write nothing.
    /// </summary>
    private static int Unpack(string _file, string _outDir)
    {
        Directory.CreateDirectory(_outDir);
        AtvProductSplitter splitter = new AtvProductSplitter();

        foreach (KeyValuePair<AtvFileFormat, AtvIBlock> pair in splitter.Split(File.ReadAllBytes(_file))) {
            Console.WriteLine(pair.Key);
            switch (pair.Key) {
                case AtvFileFormat.CFG: new AtvWriter4CFG().Write(pair.Value, Path.Combine(_outDir, "scene.xml")); break;
                case AtvFileFormat.SRT: new AtvWriter4SRT().Write(pair.Value, Path.Combine(_outDir, "subtitle.xml")); break;
                case AtvFileFormat.SKL: new AtvWriter4SKL().Write(pair.Value, _outDir); break;
                case AtvFileFormat.FTK: new AtvWriter4FTK().Write(pair.Value, _outDir); break;
                case AtvFileFormat.JPG: new AtvWriter4JPG().Write(pair.Value, _outDir); break;
                case AtvFileFormat.OGG: new AtvWriter4OGG().Write(pair.Value, _outDir); break;
                case AtvFileFormat.MP3: new AtvWriter4MP3().Write(pair.Value, _outDir); break;
                case AtvFileFormat.WAV: new AtvWriter4WAV().Write(pair.Value, _outDir); break;
            }
        }

        return 0;
    }
}
