/*
 * Offers one public constructor for each count from one to twelve pairs of a SqlJoinType and a
 * bool. Every body is empty and the class declares no fields, so an instance keeps none of its
 * arguments. Only the chosen overload shows how many pairs were passed.
 */
using SqlSugar;

namespace JalviTec.ORM
{
    public class SqlJoinInfos
    {
        /// <summary>
        /// Private, so code outside the class cannot create an instance without passing at least
        /// one pair.
        /// </summary>
        private SqlJoinInfos() { }

        /// <summary>
        /// Pairs are positional: joinType and whereExpress form the first pair, and joinTypeN with
        /// whereExpressN form the Nth. No parameter has a default, so every pair must be given in
        /// full.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress) { }

        /// <summary>
        /// Two pairs, four arguments. A call with an odd number of arguments matches no overload
        /// and is rejected by the compiler.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                            SqlJoinType joinType2, bool whereExpress2) { }

        /// <summary>
        /// Three pairs, six arguments; overload resolution picks the constructor by argument count
        /// alone, since every overload repeats the same pair of types.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                            SqlJoinType joinType2, bool whereExpress2,
                            SqlJoinType joinType3, bool whereExpress3) { }

        /// <summary>
        /// Four pairs, eight arguments; the values are not kept after the constructor returns.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                            SqlJoinType joinType2, bool whereExpress2,
                            SqlJoinType joinType3, bool whereExpress3,
                            SqlJoinType joinType4, bool whereExpress4) { }

        /// <summary>
        /// Five pairs, ten arguments; the order of the pairs only matters to the caller, since the
        /// body reads none of them.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                            SqlJoinType joinType2, bool whereExpress2,
                            SqlJoinType joinType3, bool whereExpress3,
                            SqlJoinType joinType4, bool whereExpress4,
                            SqlJoinType joinType5, bool whereExpress5) { }

        /// <summary>
        /// Six pairs, twelve arguments.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                    SqlJoinType joinType2, bool whereExpress2,
                    SqlJoinType joinType3, bool whereExpress3,
                    SqlJoinType joinType4, bool whereExpress4,
                    SqlJoinType joinType5, bool whereExpress5,
                    SqlJoinType joinType6, bool whereExpress6) { }

        /// <summary>
        /// Seven pairs, fourteen arguments; for example, passing seven join types each followed by
        /// its bool selects this overload.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                            SqlJoinType joinType2, bool whereExpress2,
                            SqlJoinType joinType3, bool whereExpress3,
                            SqlJoinType joinType4, bool whereExpress4,
                            SqlJoinType joinType5, bool whereExpress5,
                            SqlJoinType joinType6, bool whereExpress6,
                            SqlJoinType joinType7, bool whereExpress7) { }

        /// <summary>
        /// Eight pairs, sixteen arguments.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                    SqlJoinType joinType2, bool whereExpress2,
                    SqlJoinType joinType3, bool whereExpress3,
                    SqlJoinType joinType4, bool whereExpress4,
                    SqlJoinType joinType5, bool whereExpress5,
                    SqlJoinType joinType6, bool whereExpress6,
                    SqlJoinType joinType7, bool whereExpress7,
                    SqlJoinType joinType8, bool whereExpress8) { }

        /// <summary>
        /// Nine pairs, eighteen arguments.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                    SqlJoinType joinType2, bool whereExpress2,
                    SqlJoinType joinType3, bool whereExpress3,
                    SqlJoinType joinType4, bool whereExpress4,
                    SqlJoinType joinType5, bool whereExpress5,
                    SqlJoinType joinType6, bool whereExpress6,
                    SqlJoinType joinType7, bool whereExpress7,
                    SqlJoinType joinType8, bool whereExpress8,
                    SqlJoinType joinType9, bool whereExpress9) { }

        /// <summary>
        /// Ten pairs, twenty arguments.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                    SqlJoinType joinType2, bool whereExpress2,
                    SqlJoinType joinType3, bool whereExpress3,
                    SqlJoinType joinType4, bool whereExpress4,
                    SqlJoinType joinType5, bool whereExpress5,
                    SqlJoinType joinType6, bool whereExpress6,
                    SqlJoinType joinType7, bool whereExpress7,
                    SqlJoinType joinType8, bool whereExpress8,
                    SqlJoinType joinType9, bool whereExpress9,
                    SqlJoinType joinType10, bool whereExpress10) { }


        /// <summary>
        /// Eleven pairs, twenty-two arguments.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                    SqlJoinType joinType2, bool whereExpress2,
                    SqlJoinType joinType3, bool whereExpress3,
                    SqlJoinType joinType4, bool whereExpress4,
                    SqlJoinType joinType5, bool whereExpress5,
                    SqlJoinType joinType6, bool whereExpress6,
                    SqlJoinType joinType7, bool whereExpress7,
                    SqlJoinType joinType8, bool whereExpress8,
                    SqlJoinType joinType9, bool whereExpress9,
                    SqlJoinType joinType10, bool whereExpress10,
                    SqlJoinType joinType11, bool whereExpress11) { }

        /// <summary>
        /// Twelve pairs, twenty-four arguments, the largest count offered; a thirteenth pair
        /// matches no constructor and fails to compile.
        /// </summary>
        public SqlJoinInfos(SqlJoinType joinType, bool whereExpress,
                    SqlJoinType joinType2, bool whereExpress2,
                    SqlJoinType joinType3, bool whereExpress3,
                    SqlJoinType joinType4, bool whereExpress4,
                    SqlJoinType joinType5, bool whereExpress5,
                    SqlJoinType joinType6, bool whereExpress6,
                    SqlJoinType joinType7, bool whereExpress7,
                    SqlJoinType joinType8, bool whereExpress8,
                    SqlJoinType joinType9, bool whereExpress9,
                    SqlJoinType joinType10, bool whereExpress10,
                    SqlJoinType joinType11, bool whereExpress11,
                    SqlJoinType joinType12, bool whereExpress12) { }
    }
}
