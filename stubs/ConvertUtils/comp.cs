// Stand-in for the outside converter ConvertUtils/comp.exe, which cannot be had here.
// comp [/s|/t|/w] <input> <output>: writes "SIMISA@F", the input's length (4 bytes, little-endian),
// "@@@@", then the input's bytes deflated.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

static class Comp
{
    static void Main(string[] args)
    {
        byte[] input = File.ReadAllBytes(args[args.Length - 2]);
        using (FileStream output = File.Create(args[args.Length - 1]))
        {
            output.Write(Encoding.ASCII.GetBytes("SIMISA@F"), 0, 8);
            output.Write(BitConverter.GetBytes(input.Length), 0, 4);
            output.Write(Encoding.ASCII.GetBytes("@@@@"), 0, 4);
            using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress))
            {
                deflate.Write(input, 0, input.Length);
            }
        }
    }
}
