// Stand-in for the outside converter ConvertUtils/decomp.exe, which cannot be had here.
// decomp [/s|/t|/w] <input> <output>: reads what comp.exe writes and writes the inflated bytes.
using System.IO;
using System.IO.Compression;

static class Decomp
{
    static void Main(string[] args)
    {
        using (FileStream input = File.OpenRead(args[args.Length - 2]))
        using (FileStream output = File.Create(args[args.Length - 1]))
        {
            input.Seek(16, SeekOrigin.Begin);
            using (DeflateStream inflate = new DeflateStream(input, CompressionMode.Decompress))
            {
                inflate.CopyTo(output);
            }
        }
    }
}
