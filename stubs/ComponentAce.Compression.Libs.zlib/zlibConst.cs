// Stand-in for ComponentAce.Compression.Libs.zlib.zlibConst (ComponentAce zlib library): the compression level
// constant that the project's code passes.
namespace ComponentAce.Compression.Libs.zlib
{
    public sealed class zlibConst
    {
        /// <summary>The library's default level (zlib's level 6).</summary>
        public const int Z_DEFAULT_COMPRESSION = -1;

        private zlibConst()
        {
        }
    }
}
