/*
 * A column count range of 6 to 20 for graphs, plus three column codes, 0 to 2.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        
        public const int GRAPH_MIN_COLUMNS = 6;
        public const int GRAPH_MAX_COLUMNS = 20;
        
        public const int COL_NONE = 0;
        public const int COL_EDGE = 1;
        public const int COL_VERT = 2;
    }
}
