/*
 * Finds which character spans differ between two strings and scores how alike they are.
 * CheckDiff(string, string) puts the shorter string on the x side of an edit graph and runs a
 * furthest-reach search over its diagonals. Every run of matching characters reached becomes a
 * DiffGraphNode keyed by its end point and linked to the node it stepped from. The chain from the
 * last node back to the first is then turned into DiffRange lists of unmatched spans, one per
 * string. LeftDiff, RightDiff and the cached MatchRate read these results, so they only mean
 * something after CheckDiff has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace PPTCompareDLL.Compare
{
    /// <summary>
    /// Half-open span [Start, End) of character positions.
    /// </summary>
    public class DiffRange : IComparable<DiffRange>
    {
        private int start_;
        private int end_;
        /// <summary>
        /// Arguments may come in either order and the smaller becomes Start, so new DiffRange(5, 2)
        /// holds [2, 5).
        /// </summary>
        public DiffRange(int start, int end)
        {
            if (start < end)
            {
                start_ = start;
                end_ = end;
            }
            else
            {
                start_ = end;
                end_ = start;
            }
        }
        /// <summary>
        /// Sorts by Start alone; two ranges with the same Start compare as equal whatever their
        /// End.
        /// </summary>
        public int CompareTo(DiffRange rhs)
        {
            return this.start_ - rhs.start_;
        }
        public int Start
        {
            get { return start_; }
            set { start_ = value; }
        }
        public int End
        {
            get { return end_; }
            set { end_ = value; }
        }
        /// <summary>
        /// End is exclusive: for [2, 5), positions 2 to 4 are inside and 5 is not.
        /// </summary>
        public bool IsInRange(int num)
        {
            return start_ <= num && num < end_;
        }
    }

    public class StringDiffChecker
    {
        private bool isTemp_;//lhs_に格納されているのがrhsのときはtrue
        private string lhs_;
        private string rhs_;
        private int lhsLen_;
        private int rhsLen_;
        /// <summary>
        /// Spans in lhs_ and rhs_ in internal order, which may be the reverse of the caller's;
        /// LeftDiff and RightDiff swap them back using isTemp_.
        /// </summary>
        private List<DiffRange> lstLeftDiff_;
        private List<DiffRange> lstRightDiff_;
        /// <summary>
        /// Nodes of the current search keyed by the packed (x, y) of their end point, so a new node
        /// can find its predecessor.
        /// </summary>
        private SortedDictionary<ulong, DiffGraphNode> dicNode_;
        /// <summary>
        /// Last node added; when the search stops it is the node that reached (lhsLen_, rhsLen_),
        /// where the backward walk starts.
        /// </summary>
        private DiffGraphNode tailNode_;
        /// <summary>
        /// Minimum on a 0 to 100 scale checked before comparing; 0 turns the check off.
        /// </summary>
        private double minMatchRate_;

        private int Max(int lhs, int rhs)
        {
            if (lhs < rhs)
            {
                return rhs;
            }
            return lhs;
        }
        /// <summary>
        /// One stretch of the edit graph: it begins at (StartX, StartY) after one insert or delete
        /// step and runs diagonally over matching characters to (EndX, EndY). Level counts the
        /// non-diagonal steps back to the root.
        /// </summary>
        private class DiffGraphNode
        {
            private DiffGraphNode parent_;
            private int level_;
            private int startX_;
            private int startY_;
            private int endX_;
            private int endY_;

            //codeからx,yに変換する
            public static void CodeToPoint(ulong code, out int x, out int y)
            {
                x = (int)((code & 0xFFFFFFFF00000000) >> 32);//上位32bitがx
                y = (int)(code & 0x00000000FFFFFFFF);//下位32bitがy
            }

            //x,yをcodeに変換する
            public static ulong PointToCode(int x, int y)
            {
                // The packing keeps distinct non-negative points distinct, so they can key
                // dicNode_.
                return ((ulong)x << 32) + (ulong)y;
            }

            //コンストラクタ
            public DiffGraphNode()
            { }


            //始点と終点をcodeにして返す
            #region プロパティ
            public DiffGraphNode Parent
            {
                // Level is fixed from the parent at the moment of assignment; a node without a
                // parent keeps Level 0.
                set
                {
                    parent_ = value;
                    level_ = parent_.Level + 1;
                }
                get
                {
                    return parent_;
                }
            }


            public ulong StartCode
            {
                get { return PointToCode(startX_, startY_); }
            }

            public ulong EndCode
            {
                get { return PointToCode(endX_, endY_); }
            }

            public int StartX
            {
                get { return startX_; }
                set { startX_ = value; }
            }
            public int StartY
            {
                get { return startY_; }
                set { startY_ = value; }
            }

            public int EndX
            {
                get { return endX_; }
                set { endX_ = value; }
            }

            public int EndY
            {
                get { return endY_; }
                set { endY_ = value; }
            }

            public int Level
            {
                get { return level_; }
            }
            #endregion プロパティ
        }

        /// <summary>
        /// Walks back from tailNode_ through Parent links and turns each step between nodes into a
        /// range. tx and ty hold the start of the node visited just before, so comparing them with
        /// this node's end shows the step: a change in x is an lhs_ character with no partner,
        /// otherwise an rhs_ one. Steps of the same kind in a row widen the open range backwards.
        /// Example lhs_ "ab", rhs_ "acb": nodes (0,0)-(1,1) and (1,2)-(2,3) give one right range
        /// [1, 2), the 'c'.
        /// </summary>
        private void MakeDiffRangeList()
        {
            if (lstLeftDiff_ != null)
            {
                lstLeftDiff_.Clear();
            }
            else
            {
                lstLeftDiff_ = new List<DiffRange>();
            }

            if (lstRightDiff_ != null)
            {
                lstRightDiff_.Clear();
            }
            else
            {
                lstRightDiff_ = new List<DiffRange>();
            }

            // The walk follows Parent links only, so the lookup table is not needed any more.
            dicNode_.Clear();


            DiffGraphNode t;
            t= tailNode_;
            int tx = 0;
            int ty = 0;
            bool bFirst = true;
            DiffRange lhsRnage=null;
            DiffRange rhsRnage = null;

            while (t != null)
            {
                // The tail has no later node, so its visit only records its start.
                if (!bFirst)
                {
                    if (tx != t.EndX)//x軸方向の差分
                    {
                        if (lhsRnage == null)
                        {
                            lhsRnage = new DiffRange(t.EndX, tx);
                            lstLeftDiff_.Add(lhsRnage);
                        }
                        else
                        {
                            lhsRnage.Start = t.EndX;
                        }
                    }
                    else
                    {
                        if (rhsRnage == null)
                        {
                            rhsRnage = new DiffRange(t.EndY, ty);
                            lstRightDiff_.Add(rhsRnage);
                        }
                        else
                        {
                            rhsRnage.Start = t.EndY;
                        }
                    }
                }

                // A diagonal run puts matching characters between this step and the next one
                // found, so later steps open new ranges.
                if (t.StartX != t.EndX && t.StartY != t.EndY)
                {
                    lhsRnage = null;
                    rhsRnage = null;
                }

                tx = t.StartX;
                ty = t.StartY;
                t = t.Parent;
                bFirst = false;
            }
            // Ranges were found from the ends of the strings backwards; reversing leaves them in
            // ascending Start order.
            lstLeftDiff_.Reverse();
            lstRightDiff_.Reverse();
        }

        /// <summary>
        /// Array indexed from startIndex to endIndex inclusive, so negative diagonal numbers can be
        /// used as indices directly.
        /// </summary>
        private class CustomIndexArray<T> : IEnumerable<T>
        {
            private int startIndex_;
            private T[] arr_;
            public CustomIndexArray(int startIndex, int endIndex)
            {
                this.startIndex_ = startIndex;
                this.arr_ = new T[endIndex - startIndex + 1];
            }
            public T this[int index]
            {
                get { return arr_[index - startIndex_]; }
                set { arr_[index - startIndex_] = value; }
            }
            public int StartIndex
            {
                get { return startIndex_; }
            }
            public int Length
            {
                get { return arr_.Length; }
            }

            public System.Collections.Generic.IEnumerator<T> GetEnumerator()
            {
                for (int i = 0; i < arr_.Length; i++)
                {
                    yield return arr_[i];
                }
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                for (int i = 0; i < arr_.Length; i++)
                {
                    yield return arr_[i];
                }
            }
        }

        /// <summary>
        /// Searches for the fewest insertions and deletions that turn lhs_ into rhs_. arrK[k] holds
        /// the furthest y reached on diagonal k = y - x, with -1 meaning not reached. Each round p
        /// first updates the diagonals below k_h upwards, then those above it downwards, then k_h
        /// itself, so each one reads neighbours already updated in this round. The loop stops once
        /// diagonal k_h reaches y = rhsLen_, the far corner; the edits then number k_h + 2p.
        /// </summary>
        private void CheckDiff()
        {
            if (this.dicNode_ != null)
            {
                this.dicNode_.Clear();
            }
            else
            {
                this.dicNode_ = new SortedDictionary<ulong, DiffGraphNode>();
            }

            tailNode_ = null;

            // A round touches diagonals -p-1 to k_h+p+1, and p never passes lhsLen_ because
            // deleting all of lhs_ and inserting all of rhs_ always works, so this range covers
            // every index read.
            CustomIndexArray<int> arrK = new CustomIndexArray<int>(-(this.lhsLen_ + 1), this.rhsLen_ + 1);
            for (int i = -(this.lhsLen_ + 1); i <= rhsLen_ + 1; i++)
            {
                arrK[i] = -1;
            }

            int k_h = rhsLen_ - lhsLen_;
            int p = -1;

            do
            {
                p += 1;

                for (int k = -p; k <= k_h - 1; k++)
                {
                    // arrK[k-1]+1 steps down from the diagonal below, inserting an rhs_ character;
                    // arrK[k+1] steps right from the one above, deleting an lhs_ character; the
                    // larger reaches further. Before anything is reached both give at most 0, so
                    // the search starts at y = 0.
                    arrK[k] = AddNodeToGraph(k, Max(arrK[k - 1] + 1, arrK[k + 1]));
                }

                for (int k = k_h + p; k >= k_h + 1; k--)
                {
                    arrK[k] = AddNodeToGraph(k, Max(arrK[k - 1] + 1, arrK[k + 1]));
                }
                arrK[k_h] = AddNodeToGraph(k_h, Max(arrK[k_h - 1] + 1, arrK[k_h + 1]));
            } while (arrK[k_h] != this.rhsLen_);

            
            MakeDiffRangeList();
        }


        /// <summary>
        /// Compares a new pair and replaces any earlier result; a null argument throws
        /// NullReferenceException when its Length is read.
        /// </summary>
        public void CheckDiff(string lhs, string rhs)
        {
            // The rate of an earlier pair is not kept.
            matchRate_ = -1;
            if (minMatchRate_ > 0)
            {
                double min = Math.Min(lhs.Length, rhs.Length);
                // Share of the combined length taken by the shorter string, times 100: lengths 3
                // and 7 give 6 / 10 * 100 = 60, so a minimum of 70 skips the comparison.
                double matchRate = ((min * 2) / (lhs.Length + rhs.Length) * 100);
                if (matchRate < minMatchRate_)
                {
                    // Nothing is compared: like a new checker, this one holds no pair.
                    this.lhs_ = null;
                    this.rhs_ = null;
                    this.lstLeftDiff_ = null;
                    this.lstRightDiff_ = null;
                    return;
                }

            }
            // The search takes k_h = rhsLen_ - lhsLen_ as non-negative, so the shorter string goes
            // to lhs_; on equal lengths nothing is swapped.
            if (lhs.Length <= rhs.Length)
            {
                this.lhs_ = lhs;
                this.rhs_ = rhs;
                isTemp_ = false;
            }
            else
            {
                this.rhs_ = lhs;
                this.lhs_ = rhs;
                isTemp_ = true;
            }
            lhsLen_ = lhs_.Length;
            rhsLen_ = rhs_.Length;


            CheckDiff();
        }

        /// <summary>
        /// Starts a node at y on diagonal k, follows matching characters diagonally, stores the
        /// node under its end point and returns the y reached. The parent is the stored node ending
        /// one step left, for a deleted lhs_ character, or one step up, for an inserted rhs_
        /// character. When both exist, the one with the lower Level wins, and on a tie the left one
        /// stays. A node with neither, such as the first at (0,0), is a root.
        /// </summary>
        private int AddNodeToGraph(int k, int y)
        {
            int x = y - k;
            DiffGraphNode d = new DiffGraphNode();

            d.StartX = x;
            d.StartY = y;


            while ((x < this.lhsLen_) && (y < this.rhsLen_) && (this.lhs_[x] == this.rhs_[y]))
            {
                x += 1;
                y += 1;
            }

            d.EndX = x;
            d.EndY = y;


            // Keyed by end point because later nodes look up their predecessor by where it
            // stopped.
            this.dicNode_.Add(d.EndCode, d);

            DiffGraphNode parent = null;
            if (x > 0)
            {
                ulong prevAdd = DiffGraphNode.PointToCode(d.StartX - 1, d.StartY);
                if (this.dicNode_.ContainsKey(prevAdd))
                {
                    parent = this.dicNode_[prevAdd];
                }
            }

            if (y > 0)
            {
                ulong prevDel = DiffGraphNode.PointToCode(d.StartX, d.StartY - 1);
                if (this.dicNode_.ContainsKey(prevDel))
                {
                    DiffGraphNode prevDelNode = this.dicNode_[prevDel];
                    if (parent == null)
                    {
                        parent = prevDelNode;
                    }
                    else
                    {
                        if (parent.Level > prevDelNode.Level)
                        {
                            parent = prevDelNode;
                        }
                    }
                }
            }
            if (parent != null)
            {
                d.Parent = parent;
            }
            // Each new node becomes the tail, so after the last round the tail is the node on
            // diagonal k_h that reached the end.
            tailNode_ = d;
            return y;
        }
        /// <summary>
        /// -1 means not computed yet.
        /// </summary>
        private double matchRate_ = -1;
        public StringDiffChecker()
        {
            this.minMatchRate_ = 0;
            this.matchRate_ = -1;
        }
        public StringDiffChecker(double minRate)
        {
            this.minMatchRate_ = minRate;
            this.matchRate_ = -1;
        }


        //プロパティ
        #region プロパティ
        public double MatchRate
        {
            // Computed on the first read after CheckDiff and cached. A null or empty string,
            // including a pair skipped by the minimum rate, gives 0, and equal strings give 1.
            // Otherwise it averages the share of both strings outside the ranges with the better
            // of the two per-string shares. For "ab" and "acb", one right character gives 1 - 1/5
            // = 0.8, per-string shares 1 and 2/3, and a result of (1 + 0.8) / 2 = 0.9.
            get
            {
                if (matchRate_ < 0)
                {
                    if (string.IsNullOrEmpty(this.lhs_) || string.IsNullOrEmpty(rhs_))
                    {
                        matchRate_ = 0;
                        return matchRate_;
                    }
                    else if (this.lhs_ == rhs_)
                    {
                        matchRate_ = 1;
                        return matchRate_;
                    }

                    double leftDiffCount = 0;
                    double rightDiffCount = 0;
                    for (int i = 0; i < this.lstLeftDiff_.Count; i++)
                    {
                        leftDiffCount += this.lstLeftDiff_[i].End - this.lstLeftDiff_[i].Start;
                    }
                    for (int i = 0; i < this.lstRightDiff_.Count; i++)
                    {
                        rightDiffCount += this.lstRightDiff_[i].End - this.lstRightDiff_[i].Start;
                    }

                    double lhsRate = 1 - (leftDiffCount + rightDiffCount) / (this.lhs_.Length + this.rhs_.Length);
                    double lhsRate2 = 1 - leftDiffCount / this.lhs_.Length;
                    double rhsRate2 = 1 - rightDiffCount / this.rhs_.Length;
                    matchRate_ = (Math.Max(lhsRate2, rhsRate2) + lhsRate) / 2.0;
                }
                return matchRate_;
            }
        }
        /// <summary>
        /// Ranges in the caller's first string, whatever the internal order; null before any
        /// comparison and after a pair skipped by the minimum rate.
        /// </summary>
        public List<DiffRange> LeftDiff
        {
            get
            {
                return isTemp_ ? this.lstRightDiff_ : this.lstLeftDiff_;
            }
        }
        /// <summary>
        /// Ranges in the caller's second string, chosen the same way.
        /// </summary>
        public List<DiffRange> RightDiff
        {
            get
            {
                return isTemp_ ? this.lstLeftDiff_ : this.lstRightDiff_;
            }
        }
        #endregion プロパティ
    }
}
