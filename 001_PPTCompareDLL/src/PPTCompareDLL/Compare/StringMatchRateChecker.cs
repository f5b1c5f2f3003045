/*
 * Scores how alike two strings are from their insert/delete edit distance. It uses the same
 * diagonal furthest-reach search as StringDiffChecker but keeps only the reach values, with no
 * graph or ranges. The constructor orders the strings by length, and GetMatchRate runs the search.
 */
using System;
using System.Linq;

namespace PPTCompareDLL.Compare
{
    public class StringMatchRateChecker
    {
        private string shortStr_;
        private string longStr_;
        private int shortLen_;
        private int longLen_;

        /// <summary>
        /// Follows matching characters along diagonal k from row y and returns the y where they
        /// stop.
        /// </summary>
        private int Snake(int k, int y)
        {
            int x = y - k;

            while ((x < this.shortLen_) && (y < this.longLen_) && (this.shortStr_[x] == this.longStr_[y]))
            {
                x += 1;
                y += 1;
            }
            return y;
        }
        private int GetEditDistance()
        {
            // offset moves diagonal -(shortLen_+1) to index 0; the array reaches diagonal
            // longLen_+1, the widest any round reads.
            int offset = shortLen_ + 1;
            int k_h = longLen_ - shortLen_;
            int arr_len = shortLen_ + longLen_ + 3;
            int[] arrK = new int[arr_len];

            int index;
            for (index = 0; index < arr_len; index += 1)
            {
                arrK[index] = -1;
            }
            int p = -1;

            do
            {
                p += 1;

                for (int k = -p; k <= k_h - 1; k++)
                {
                    arrK[k + offset] = Snake(k, Math.Max(arrK[k - 1 + offset] + 1, arrK[k + 1 + offset]));
                }

                for (int k = k_h + p; k >= k_h + 1; k--)
                {
                    arrK[k + offset] = Snake(k, Math.Max(arrK[k - 1 + offset] + 1, arrK[k + 1 + offset]));
                }
                arrK[k_h + offset] = Snake(k_h, Math.Max(arrK[k_h - 1 + offset] + 1, arrK[k_h + 1 + offset]));

            } while (arrK[k_h + offset] != this.longLen_);
            // k_h insertions forced by the length gap plus p further insert/delete pairs.
            return k_h + 2 * p;
        }

        public StringMatchRateChecker(string lhs, string rhs)
        {
            // On equal lengths rhs becomes the long string.
            if (lhs.Length > rhs.Length)
            {
                this.longStr_ = lhs;
                this.shortStr_ = rhs;
            }
            else
            {
                this.longStr_ = rhs;
                this.shortStr_ = lhs;
            }
            this.shortLen_ = this.shortStr_.Length;
            this.longLen_ = this.longStr_.Length;
        }


        /// <summary>
        /// One minus distance over total length: "ab" and "acb" have distance 1, giving 1 - 1/5 =
        /// 0.8. Equal strings, including two empty ones, return 1.0 before a 0/0 division could
        /// occur.
        /// </summary>
        public double GetMatchRate()
        {
            if (this.shortStr_ == this.longStr_)
            {
                return 1.0;
            }
            double editDistance = GetEditDistance();
            return 1 - editDistance / (this.shortLen_ + this.longLen_);
        }
    }
}
