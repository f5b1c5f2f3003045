/*
 * Marks differences in a table between the new and old slide. A table found on one side only gets
 * its runs coloured with the add or delete font and its outer border drawn. Otherwise rows and
 * then cells are paired by position, cell text goes through the inherited SetDiffStyleForText, and
 * the frame check comes last, with all results combined by bitwise OR. The SetFrameStyle override
 * reads the table into a row-by-column grid and traces merged positions back to the visible cell
 * before writing edge lines into tcPr.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PPTCompareDLL.Enum;
using static PPTCompareDLL.Settings.Setting;
using PPTCompareDLL.Settings;

namespace PPTCompareDLL.Diff
{
    /// <summary>
    /// 表のスタイルを設定するクラス
    /// </summary>
    public class TableDiffStyleSetting : AbstractDiffStyleSetting
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="newElem">新ファイルのXmlElem</param>
        /// <param name="oldElem">旧ファイルのXmlElem</param>
        /// <param name="diffStyle">色設定・変更・追加・削除の画像関連を格納したクラス</param>
        /// <param name="customXml">用いられているテンプレート情報.同一ファイル中には.First()のみ有</param>
        /// <param name="pptFileName">比較対象PPTファイルの絶対パス。但し、旧ファイルには一時ファイルのパスが指定される</param>
        /// <param name="slideUrl">スライドのパス</param>
        /// <param name="slideId">スライドID</param>
        public TableDiffStyleSetting(System.Xml.XmlElement newElem, System.Xml.XmlElement oldElem, DataReader diffStyle, System.Xml.XmlElement customXml, string pptFileName, string slideUrl, int slideId)
            : base(newElem, oldElem, diffStyle, customXml, pptFileName, slideUrl, slideId) { }

        /// <summary>
        /// 差分を書式強調表示するメソッド
        /// </summary>
        public override DiffResult SetDiffStyle()
        {
            // Frame and font are applied inside the run loop, so a deleted table without any a:r
            // run returns Delete with nothing styled.
            if (NewElement == null)
            {
                var oldCNodeList = OldElement.SelectNodes(".//a:r", NsMgr);
                foreach (XmlNode node in oldCNodeList)
                {
                    var oldElem = node as XmlElement;
                    SetFrameStyle(OldElement, DiffStyle.DeleteImage);
                    SetTextStyle(oldElem, DiffStyle.DeleteFont);
                }
                return DiffResult.Delete;
            }

            if (OldElement == null)
            {
                //表は、どちらかに含まれていない場合そのまま表示する
                var newCNodeList = NewElement.SelectNodes(".//a:r", NsMgr);
                foreach (XmlNode node in newCNodeList)
                {
                    var newElem = node as XmlElement;
                    SetFrameStyle(NewElement, DiffStyle.AddImage);
                    SetTextStyle(newElem, DiffStyle.AddFont);
                }
                return DiffResult.Add;
            }

            // Rows are paired by index, not by content. For example, 5 new rows against 3 old
            // compare rows 0 to 2 cell by cell and mark new rows 3 and 4 as added. An inserted row
            // therefore shifts every later row into a different pair.
            var newTrNodeList = NewElement.SelectNodes(".//a:tr", NsMgr);
            var oldTrNodeList = OldElement.SelectNodes(".//a:tr", NsMgr);

            var rowCountSum = Math.Max(newTrNodeList.Count, oldTrNodeList.Count);		//新、旧両方のファイルの非省略行の多い方の数を取得
            var result = DiffResult.Same;
            for (var i = 0; i < rowCountSum; i++)
            {
                var newRowNode = newTrNodeList.Count > i ? newTrNodeList[i] : null;
                var oldRowNode = oldTrNodeList.Count > i ? oldTrNodeList[i] : null;
                // At most one of the two is null here, because i stays below the larger count.
                if (newRowNode == null)
                {
                    var oldCNodeList = oldRowNode.SelectNodes(".//a:r", NsMgr);
                    foreach (XmlElement oldElem in oldCNodeList)
                    {
                        SetTextStyle(oldElem, DiffStyle.DeleteFont);
                    }
                    result = result | DiffResult.Delete;
                }
                else if (oldRowNode == null)
                {
                    var newCNodeList = newRowNode.SelectNodes(".//a:r", NsMgr);
                    foreach (XmlElement newElem in newCNodeList)
                    {
                        SetTextStyle(newElem, DiffStyle.AddFont);
                    }
                    result = result | DiffResult.Add;
                }
                else
                {
                    result = result | CheckCellDiff(newRowNode, oldRowNode);
                }
            }

            //枠線の変更
            result = result | this.SetDiffStyleForFrame(NewElement, OldElement);

            return result;
        }

        /// <summary>
        /// セルの差分を確認する
        /// </summary>
        /// <param name="newTrNode"></param>
        /// <param name="oldTrNode"></param>
        /// <returns></returns>
        private DiffResult CheckCellDiff(XmlNode newTrNode, XmlNode oldTrNode)
        {
            var newTcNodeList = newTrNode.SelectNodes(".//a:tc", NsMgr);
            var oldTcNodeList = oldTrNode.SelectNodes(".//a:tc", NsMgr);
            var cellCountSum = Math.Max(newTcNodeList.Count, oldTcNodeList.Count);		//新、旧両方のファイルの非省略行の列数の多い方を取得
            var result = DiffResult.Same;
            for (var j = 0; j < cellCountSum; j++)
            {
                var newTcElem = newTcNodeList.Count > j ? newTcNodeList[j] as XmlElement : null;
                var oldTcElem = oldTcNodeList.Count > j ? oldTcNodeList[j] as XmlElement : null;
                // When both positions exist, a cell carrying hMerge or vMerge is covered by a
                // merged neighbour and is treated as absent. For example, a new hMerge cell
                // against a plain old cell marks the old runs deleted, and two merged cells are
                // skipped. A cell beyond the shorter row is not checked for merge attributes.
                if (newTcElem != null && oldTcElem != null)
                {
                    if (newTcElem.HasAttribute("hMerge") || newTcElem.HasAttribute("vMerge"))
                    {
                        newTcElem = null;
                    }

                    if (oldTcElem.HasAttribute("hMerge") || oldTcElem.HasAttribute("vMerge"))
                    {
                        oldTcElem = null;
                    }
                }

                if (newTcElem != null || oldTcElem != null)
                {
                    if (newTcElem == null)
                    {
                        var oldCNodeList = oldTcElem.SelectNodes(".//a:r", NsMgr);
                        foreach (XmlElement oldElem in oldCNodeList)
                        {
                            SetTextStyle(oldElem, DiffStyle.DeleteFont);
                            // Delete is added only for cells holding at least one run, so an empty
                            // unmatched cell leaves the result unchanged.
                            result = result | DiffResult.Delete;
                        }
                    }
                    else if (oldTcElem == null)
                    {
                        var newCNodeList = newTcElem.SelectNodes(".//a:r", NsMgr);
                        foreach (XmlElement newElem in newCNodeList)
                        {
                            SetTextStyle(newElem, DiffStyle.AddFont);
                            result = result | DiffResult.Add;
                        }
                    }
                    else
                    {
                        // Two visible cells: comparison and styling are left to the inherited
                        // SetDiffStyleForText.
                        result = result | SetDiffStyleForText(newTcElem, oldTcElem);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 矩形セールの最後の要素を返す
        /// </summary>
        /// <param name="table"></param>
        /// <param name="y"></param>
        /// <param name="x"></param>
        /// <returns></returns>
        private XmlElement GetLastTcNode(XmlElement[,] table, int y, int x)
        {
            // The parameters are copied into yt (row) and xt (column). This walks up through
            // vMerge and left through hMerge until it reaches a cell with neither attribute, the
            // visible cell that covers this position.
            var yt = y;
            var xt = x;
            // Each pass moves up on vMerge, then checks the reached cell for hMerge, so the path
            // can turn. For example, (2,3) with vMerge, (1,3) with hMerge and a plain (1,2)
            // resolves to (1,2). Entries on the path must be non-null and reach a plain cell
            // before passing index 0.
            while (table[yt, xt].HasAttribute("vMerge") || table[yt, xt].HasAttribute("hMerge"))
            {

                if (table[yt, xt].HasAttribute("vMerge"))
                {
                    yt--;
                }

                if (table[yt, xt].HasAttribute("hMerge"))
                {
                    xt--;
                }
            }
            return table[yt, xt];
        }

        /// <summary>
        /// trNodeの各trに含まれるtcNodesを矩形配列に保存して返す
        /// </summary>
        /// <param name="tblNode"></param>
        /// <returns></returns>
        private XmlElement[,] GetHairetsu(XmlNode tblNode)
        {
            // Rows are found as descendants, but cells only as direct a:tc children. The column
            // count is the widest row, so rows of 3, 3 and 2 cells give a 3 by 3 grid.
            var trNodeList = tblNode.SelectNodes(".//a:tr", NsMgr);
            var maxTcCount = 0;
            foreach (XmlNode tr in trNodeList)
            {
                var thisRowList = tr.SelectNodes("a:tc", NsMgr);
                if (maxTcCount < thisRowList.Count)
                {
                    maxTcCount = thisRowList.Count;
                }
            }
            var retTable = new XmlElement[trNodeList.Count, maxTcCount];
            for (var i = 0; i < trNodeList.Count; i++)
            {
                for (var j = 0; j < maxTcCount; j++)
                {
                    // XmlNodeList returns null for an index past its end, so positions missing
                    // from a short row stay null.
                    retTable[i, j] = trNodeList[i].SelectNodes("a:tc", NsMgr)[j] as XmlElement;
                }
            }
            return retTable;
        }

        /// <summary>
        /// (Table)差分のある枠線の書式設定を変更
        /// </summary>
        /// <param name="tblElem">表要素</param>
        /// <param name="settingData">枠線の書式設定</param>
        protected override void SetFrameStyle(XmlElement tblElem, ImageSetting settingData)
        {
            // Bottom and right edges go through GetLastTcNode, so a merged last row or column is
            // drawn on the visible cell covering it; top and left use row 0 and column 0 directly.
            // For example, a 3-row, 4-column table gets 4 top, 4 bottom, 3 left and 3 right calls,
            // and each corner cell receives two edges.
            var tcList = GetHairetsu(tblElem);
            for (var i = 0; i < tcList.GetLength(1); i++)
            {
                var tableElem = GetLastTcNode(tcList, tcList.GetLength(0) - 1, i);
                AddLineForTc(tableElem, "lnB", settingData);

                tableElem = tcList[0, i];
                AddLineForTc(tableElem, "lnT", settingData);
            }

            for (var i = 0; i < tcList.GetLength(0); i++)
            {
                var tableElem = GetLastTcNode(tcList, i, tcList.GetLength(1) - 1);
                AddLineForTc(tableElem, "lnR", settingData);

                tableElem = tcList[i, 0];
                AddLineForTc(tableElem, "lnL", settingData);
            }
        }

        /// <summary>
        /// 与えられたTcNodeに線を追加します。
        /// </summary>
        /// <param name="tcElem"></param>
        /// <param name="elemName"></param>
        /// <param name="settingData"></param>
        private void AddLineForTc(XmlElement tcElem, string elemName, ImageSetting settingData)
        {
            // tcPr is searched anywhere under the cell and, if missing, appended as the cell's
            // last child.
            var tcPrElem = tcElem.SelectSingleNode(".//a:tcPr", NsMgr) as XmlElement;
            if (tcPrElem == null)
            {
                tcPrElem = tcElem.AppendChild(tcElem.OwnerDocument.CreateElement("a:tcPr", "http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
            }

            var elem = tcPrElem.SelectSingleNode($".//a:{elemName}", NsMgr) as XmlElement;
            // A new edge element is placed first in tcPr, before any existing children.
            if (elem == null)
            {
                if (tcPrElem.FirstChild == null)
                {
                    elem = tcPrElem.AppendChild(tcPrElem.OwnerDocument.CreateElement($"a:{elemName}", "http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
                }
                else
                {
                    elem = tcPrElem.InsertBefore(tcPrElem.OwnerDocument.CreateElement($"a:{elemName}", "http://schemas.openxmlformats.org/drawingml/2006/main"), tcPrElem.FirstChild) as XmlElement;
                }
            }

            // Width converts points to EMU at 12700 per point, rounding half up, so 1.5 gives
            // 19050. A size of zero or less leaves any existing w untouched.
            if (settingData.ImageLineSize > 0)
            {
                //線の太さは、 EMU
                var newElemLnWidth = (int)(settingData.ImageLineSize * 12700 + 0.5);
                elem.SetAttribute("w", newElemLnWidth.ToString());
            }

            // Only the first of these fills found under the edge is removed, searched in list
            // order, and the new solidFill then goes first in the edge.
            List<string> elemBeRemoved = new List<string>();
            elemBeRemoved.Add("a:noFill");
            elemBeRemoved.Add("a:solidFill");
            elemBeRemoved.Add("a:gradFill");
            elemBeRemoved.Add("a:pattFill");

            XmlNode removeNode = null;
            foreach (var removeName in elemBeRemoved)
            {
                removeNode = elem.SelectSingleNode($".//{removeName}", NsMgr);
                if (removeNode != null)
                {
                    removeNode.ParentNode.RemoveChild(removeNode);
                    break;
                }
            }

            XmlNode newNode = null;
            if (elem.FirstChild == null)
            {
                newNode = elem.AppendChild(elem.OwnerDocument.CreateElement("a:solidFill", "http://schemas.openxmlformats.org/drawingml/2006/main"));
            }
            else
            {
                newNode = elem.InsertBefore(elem.OwnerDocument.CreateElement("a:solidFill", "http://schemas.openxmlformats.org/drawingml/2006/main"), elem.FirstChild);
            }

            var sRGBClrNode = newNode.AppendChild(newNode.OwnerDocument.CreateElement("a:srgbClr", "http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
            // The ToArgb hex string keeps the alpha byte in front, which Substring(2) drops, so
            // opaque red ffff0000 becomes ff0000 for srgbClr.
            var newElemSRGBClrVal = Convert.ToString(settingData.LineColor.ToArgb(), 16).Substring(2);
            sRGBClrNode.SetAttribute("val", newElemSRGBClrVal);

            // The dash value comes from the inherited GetLineTypeValue for the same setting.
            var attrVal = GetLineTypeValue(settingData);

            // 破線 他 初期化
            var prstDash = elem.SelectSingleNode(".//a:prstDash", NsMgr) as XmlElement;
            // A new prstDash goes right after the new solidFill, keeping fill before dash as the
            // line properties schema orders them; an existing prstDash only gets its val replaced.
            if (prstDash == null)
            {
                // custDash　の削除 他の処理で不要
                var custDash = elem.SelectSingleNode(".//a:custDash", NsMgr) as XmlElement;
                if(custDash != null)
                {
                    custDash.ParentNode.RemoveChild(custDash);
                }

                prstDash = elem.InsertAfter(elem.OwnerDocument.CreateElement("a:prstDash", "http://schemas.openxmlformats.org/drawingml/2006/main"), newNode) as XmlElement;
            }

            prstDash.SetAttribute("val", attrVal);
        }
    }
}
