/*
 * Compares one new-side and one old-side PresentationML element and marks the differences directly
 * in their XML, as shared code for concrete diff-style classes. For text, the a:t text of both
 * sides is joined, the diff ranges are aligned to run boundaries with DivideRElem, and the
 * affected runs are restyled through SetTextStyle with the add or delete font. For frames and
 * pictures, size, position, inner text and picture colour settings are checked. The first mismatch
 * outlines both frames through SetFrameStyle and writes one record through DiffFlagSetting, using
 * point fields that the size and position checks fill as a side effect. Text boxes are compared by
 * their shape properties and style colour references, and GetRelatedXml and UpDateRelatedXml
 * resolve a relationship id through the slide's .rels part to read or write a related part in the
 * PPTXmlAccessor cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using PPTCompareDLL.Compare;
using static PPTCompareDLL.Settings.Setting;
using PPTCompareDLL.Enum;
using PPTCompareDLL.Diff;
using PPTCompareDLL.Package;
using System.IO;

namespace PPTCompareDLL
{
    /// <summary>
    /// 差分表示設定について定義する抽象クラス
    /// </summary>
    public abstract class AbstractDiffStyleSetting
    {
        /// <summary>
        /// Namespace manager used by every XPath query in the class. Its prefixes are bound once in
        /// the constructor, so queries here and in subclasses must use a, p, rel, c or dgm.
        /// </summary>
        private XmlNamespaceManager _nsMgr;
        /// <summary>
        /// 比較対象の新側要素
        /// </summary>
        private XmlElement _newElem;
        /// <summary>
        /// 比較対象の旧側要素
        /// </summary>
        private XmlElement _oldElem;
        /// <summary>
        /// 差分の装飾設定
        /// </summary>
        private DataReader _diffStyle;
        /// <summary>
        /// スライド比較による増減行情報。
        /// </summary>
        private XmlElement _customXml;
        /// <summary>
        /// 変更したスライドのidを取得
        /// </summary>
        private int _slideID;

        /// <summary>
        /// 差分設定を行う。
        /// 戻り値：差分の有無
        /// </summary>
        /// <returns></returns>
        public abstract DiffResult SetDiffStyle();


        /// <summary>
        /// Package file name and slide part path. Together they locate the slide's .rels part and
        /// its related parts in the PPTXmlAccessor cache.
        /// </summary>
        private string _pptFileName = "";
        private string _slideUrl = "";

        /// <summary>
        /// Scratch coordinates written by GetImgCoordinates and IsSameImg_Coordinates and read by
        /// SetDiffStyleForFrame when it records a change. The checks must therefore run before the
        /// record is made, and SetDiffStyleForFrame clears these fields at the start of each call.
        /// </summary>
        private string _oldPointX = string.Empty;
        private string _oldPointY = string.Empty;
        private string _newPointX = string.Empty;
        private string _newPointY = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="newElem">比較対象の新側要素</param>
        /// <param name="oldElem">比較対象の旧側要素</param>
        /// <param name="diffStyle">差分の装飾設定</param>
        protected AbstractDiffStyleSetting(XmlElement newElem, XmlElement oldElem,
            DataReader diffStyle, XmlElement customXml, string pptFileName, string slideUrl, int slideId)
        {
            // Every XPath expression in the class relies on these prefix bindings. A query with an
            // unregistered prefix cannot be resolved by the manager and fails.
            NameTable nameTable = new NameTable();
            this._nsMgr = new XmlNamespaceManager(nameTable);
            this._nsMgr.AddNamespace("a", @"http://schemas.openxmlformats.org/drawingml/2006/main");
            this._nsMgr.AddNamespace("p", @"http://schemas.openxmlformats.org/presentationml/2006/main");
            this._nsMgr.AddNamespace("rel", @"http://schemas.openxmlformats.org/package/2006/relationships");
            this._nsMgr.AddNamespace("c", @"http://schemas.openxmlformats.org/drawingml/2006/chart");
            this._nsMgr.AddNamespace("dgm", @"http://schemas.openxmlformats.org/drawingml/2006/diagram");

            // The elements are stored as given, without null checks, so any member that queries
            // them needs them set. CustomXml is read only by IsSameImg_Coordinates.
            this._newElem = newElem;
            this._oldElem = oldElem;
            this._diffStyle = diffStyle;
            this._customXml = customXml;

            this._pptFileName = pptFileName;
            this._slideUrl = slideUrl;
            this._slideID = slideId;

        }

        /// <summary>
        /// 指定ノードの指定された属性の値を取得します。
        /// nodeがXmlElementではない場合、空文字を返却します。
        /// </summary>
        /// <param name="node">属性を指定するノード</param>
        /// <param name="name">属性名</param>
        /// <returns>属性の値。ただし、nodeがXmlElementではない場合、空文字を返却します。</returns>
        protected string GetAttributeValue(XmlNode node, string name)
        {

            // A null node and a non-element node, such as a text node, both become null here and
            // return an empty string. GetAttribute also returns an empty string for an element
            // without the attribute, so callers cannot tell these cases apart.
            XmlElement elem = node as XmlElement;

            if (elem == null)
            {
                return string.Empty;
            }
            return elem.GetAttribute(name);

        }



        //****************************************************************************************

        /// <summary>
        /// XPATH 解決用の名前空間情報
        /// </summary>
        protected XmlNamespaceManager NsMgr
        {
            get
            {
                return this._nsMgr;
            }
        }

        /// <summary>
        /// 比較対象の新側要素
        /// </summary>
        protected XmlElement NewElement
        {
            get
            {
                return this._newElem;
            }
        }

        /// <summary>
        /// 比較対象の旧側要素
        /// </summary>
        protected XmlElement OldElement
        {
            get
            {
                return this._oldElem;
            }
        }
        /// <summary>
        /// 差分の装飾設定
        /// </summary>
        protected DataReader DiffStyle
        {
            get
            {
                return this._diffStyle;
            }
        }

        /// <summary>
        /// スライド比較による増減行情報
        /// </summary>
        protected XmlElement CustomXml
        {
            get
            {
                return this._customXml;
            }
        }

        protected string PPTFileName
        {
            get
            {
                return _pptFileName;
            }
        }

        protected string SlideUrl
        {
            get
            {
                return _slideUrl;
            }
        }
        /// <summary>
        /// 要素位置によって差分のスタイルを設定する処理
        /// 2表示のとき上に消える、新は下に挿入を表示、
        /// 3表示のとき上に新しく挿入、旧側は下に消えたを表示
        /// 
        /// 引数が渡されたときに文字列を比較し、文字単位で差分表示を変更する。
        /// </summary>
        /// <param name="oldElem">旧側の要素</param>
        /// <param name="newElem">新側の要素</param>
        /// <returns>差分チェックの結果</returns>
        protected DiffResult SetDiffStyleForText(XmlElement newElem, XmlElement oldElem)
        {
            // Both sides are flattened into plain text from the a:t nodes inside a:r runs. Diff
            // positions are therefore character offsets counted across all runs of the element, in
            // document order.
            String newText = GetText(newElem);
            String oldText = GetText(oldElem);

            StringDiffChecker checker = new StringDiffChecker();
            // Ranges in LeftDiff are applied to the new element with AddFont and raise Add. Ranges
            // in RightDiff are applied to the old element with DeleteFont and raise Delete.
            checker.CheckDiff(newText, oldText);

            List<DiffRange> leftDiffs = checker.LeftDiff;
            List<DiffRange> rightDiffs = checker.RightDiff;

            // The result is a flag set. Text with both inserted and removed characters returns Add
            // | Delete, and Same is returned only when both range lists are empty.
            DiffResult ret = DiffResult.Same;
            if (leftDiffs.Count > 0)
            {
                ret |= DiffResult.Add;
            }

            if (rightDiffs.Count > 0)
            {
                ret |= DiffResult.Delete;
            }

            // Splitting at the start and end of every range first makes each range begin and end
            // on a run boundary, so whole runs can be restyled afterwards. Example: one run
            // "Hello" with a range whose Start is 1 and End is 3 becomes the runs "H", "el" and
            // "lo".
            foreach (DiffRange leftDiff in leftDiffs)
            {
                this.DivideRElem(newElem, leftDiff.Start);
                this.DivideRElem(newElem, leftDiff.End);
            }

            // st is the character offset at which the current run starts. A run is restyled when
            // IsInRange accepts that starting offset for any range.
            int st = 0;
            foreach (XmlNode tNode in newElem.SelectNodes(".//a:r//a:t", this.NsMgr))
            {
                // The length is read before SetTextStyle replaces spaces in the run. The offsets
                // of later runs therefore still match positions taken from the unstyled text.
                String tmpText = tNode.InnerText;

                foreach (DiffRange leftDiff in leftDiffs)
                {
                    if (leftDiff.IsInRange(st))
                    {
                        // The direct parent of the a:t node is treated as the run to restyle. This
                        // is also the node that DivideRElem clones when it splits text.
                        XmlElement rElem = tNode.ParentNode as XmlElement;
                        this.SetTextStyle(rElem, this.DiffStyle.AddFont);
                    }
                }
                st += tmpText.Length;
            }


            // The same split-then-style pass is repeated on the old element, using the ranges from
            // RightDiff and the delete font.
            foreach (DiffRange rightDiff in rightDiffs)
            {
                this.DivideRElem(oldElem, rightDiff.Start);
                this.DivideRElem(oldElem, rightDiff.End);
            }

            st = 0;
            foreach (XmlNode tNode in oldElem.SelectNodes(".//a:r//a:t", this.NsMgr))
            {
                String tmpText = tNode.InnerText;

                foreach (DiffRange rightDiff in rightDiffs)
                {
                    if (rightDiff.IsInRange(st))
                    {
                        XmlElement rElem = tNode.ParentNode as XmlElement;
                        this.SetTextStyle(rElem, this.DiffStyle.DeleteFont);
                    }
                }
                st += tmpText.Length;
            }

            return ret;
        }



        protected DiffResult SetDiffAttrForText(XmlElement newElem, XmlElement oldElem)
        {
            DiffResult ret = DiffResult.Same;

            foreach (XmlNode newRPrNode in newElem.SelectNodes(".//a:rPr", NsMgr))
            {
            }

            return ret;
        }

        private DiffResult CheckTextAttrStyle(XmlAttributeCollection oldAttr, XmlAttributeCollection newAttr)
        {
            DiffResult ret = DiffResult.Same;

            if (oldAttr != null && newAttr != null)
            {

                if (oldAttr.Count != newAttr.Count)
                {
                    ret = DiffResult.Change;
                }
                else
                {
                    foreach (XmlAttribute newAttrNode in newAttr)
                    {
                        foreach (XmlAttribute oldAttrNode in oldAttr)
                        {
                            if (newAttrNode.Name == oldAttrNode.Name && newAttrNode.Value != oldAttrNode.Value)
                            {
                                ret |= DiffResult.Change;
                            }
                        }
                    }
                }
            }

            return ret;
        }



        private String GetText(XmlElement elem)
        {
            // Joins every text node below a:r/a:t in document order. DivideRElem and the run walks
            // in SetDiffStyleForText measure the same a:t nodes, so the diff offsets line up with
            // their counts.
            XmlNodeList tList = elem.SelectNodes(".//a:r//a:t//text()", NsMgr);
            StringBuilder builder = new StringBuilder();
            foreach (XmlNode node in tList)
            {
                builder.Append(node.Value);
            }
            return builder.ToString();
        }

        /// <summary>
        /// 要素を第二引数の値で分割する処理
        /// </summary>
        /// <param name="divElem">分割対象要素</param>
        /// <param name="dividePoint">分割位置</param>
        private void DivideRElem(XmlElement divElem, int dividePoint)
        {
            //R要素を配列に代入し分割の際に対応できるように変更
            List<XmlNode> rList = new List<XmlNode>();
            // tの要素を取得
            foreach (XmlNode tNode in divElem.SelectNodes(".//a:r//a:t", this.NsMgr))
            {
                // The a:t nodes are copied into a list first, so the run order is fixed before any
                // clone is inserted into the document.
                rList.Add(tNode);
            }

            int idx = 0;

            // テキストの文字数
            int textLen = 0;

            // textLen is the offset at which the current run starts. Example: runs "Hello" and
            // "World" with point 7 leave the first run alone and split the second into "Wo" and a
            // cloned run holding "rld".
            while(idx < rList.Count)
            {
                XmlNode tNode = rList[idx];
                String tmpText = tNode.InnerText;
                // A point that already lies on a run boundary, at the start of a run (including 0)
                // or at its end, needs no split. A point past the end of the text matches no run
                // and leaves the element unchanged.
                if (textLen == dividePoint)
                {
                    break;
                }
                else if (textLen + tmpText.Length == dividePoint)
                {
                    return;
                }
                else if (textLen <= dividePoint && dividePoint < textLen + tmpText.Length)
                {
                    // 親ノードが無ければ切る必要が無いので分割しない
                    if (tNode.ParentNode != null)
                    {
                        // Clone copies the whole run, including its rPr, so both halves keep the
                        // original formatting until one of them is restyled. The clone is inserted
                        // directly after the original run.
                        XmlNode divNode = tNode.ParentNode.Clone();
                        tNode.ParentNode.ParentNode.InsertAfter(divNode, tNode.ParentNode);

                        // dividePoint - textLen is the offset inside this run. It lies strictly
                        // between 0 and the run length, because both boundary cases were handled
                        // above, so neither half is empty.
                        String before = tmpText.Substring(0, dividePoint - textLen);
                        String after  = tmpText.Substring(dividePoint - textLen);
                        tNode.InnerText = before;

                        XmlNode afterNode = divNode.SelectSingleNode(".//a:t", this.NsMgr);
                        afterNode.InnerText = after;
                        rList.Insert(idx + 1, afterNode);

                        textLen += before.Length;
                    }
                    else
                    {
                        textLen += tmpText.Length;
                    }
                    idx++;
                    // At most one run is split per call. Each following call reads the runs again,
                    // so it sees the split made by the previous one.
                    break;
                }

                idx++;
                textLen += tmpText.Length;
            }
        }

        /// <summary>
        /// 指定された要素に対してテキストデコレーションを行う処理
        /// </summary>
        /// <param name="rElem">テキストスタイルを設定する</param>
        /// <param name="settingData">設定データ</param>
        protected void SetTextStyle(XmlElement rElem, FontSetting settingData)
        {
            // 半角スペースと全角スペースを置き換える
            XmlNode tNode = rElem.SelectSingleNode(".//a:t", NsMgr);
            if (tNode != null)
            {
                // Half-width spaces and full-width U+3000 spaces in the run text are replaced with
                // the strings configured in the diff style. This can change the run's text length.
                tNode.InnerText = tNode.InnerText.Replace(" ", this._diffStyle.SpaceStr_half);
                tNode.InnerText = tNode.InnerText.Replace("\u3000", this._diffStyle.SpaceStr_wide);
            }

            XmlElement rPrElem = rElem.SelectSingleNode(".//a:rPr", this.NsMgr) as XmlElement;
            if (rPrElem == null)
            {
                // A run without rPr gets a new empty one as its first child, the place rPr takes
                // inside a:r. The formatting steps below therefore always have a target.
                rPrElem = rElem.PrependChild(rElem.OwnerDocument.CreateElement("a:rPr", @"http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
            }

            if (settingData.IsUseFontColor)
            {
                // 文字の色を変える場合

                //今までの色指定を削除
                List<String> nodeNameList = new List<string>();
                nodeNameList.Add("a:noFill");
                nodeNameList.Add("a:solidFill");
                nodeNameList.Add("a:gradFill");
                nodeNameList.Add("a:blipFill");
                nodeNameList.Add("a:pattFill");
                nodeNameList.Add("a:pattFill");
                nodeNameList.Add("a:grpFill");

                XmlNode removeNode = null;

                //色指定要素削除
                foreach (String nodeName in nodeNameList)
                {
                    //削除対象の要素取得
                    removeNode = rPrElem.SelectSingleNode(string.Format("{0}", nodeName), NsMgr);
                    if (removeNode != null)
                    {
                        removeNode.ParentNode.RemoveChild(removeNode);
                        break;
                    }
                }

                XmlNode lnNode = rPrElem.SelectSingleNode("a:ln", NsMgr);
                XmlNode insertNode = rPrElem.SelectSingleNode("a:solidFill", NsMgr);
                if (insertNode != null)
                {
                    rPrElem.RemoveChild(insertNode);
                }

                // The new a:solidFill goes directly after a:ln when a:ln exists, and otherwise
                // becomes the first child of rPr. Either way a:ln stays ahead of the fill.
                if (lnNode == null)
                {
                    if (rPrElem.FirstChild == null)
                    {
                        insertNode = rPrElem.AppendChild(rElem.OwnerDocument.CreateElement("a:solidFill", @"http://schemas.openxmlformats.org/drawingml/2006/main"));
                    }
                    else
                    {
                        insertNode = rPrElem.InsertBefore(rElem.OwnerDocument.CreateElement("a:solidFill", "http://schemas.openxmlformats.org/drawingml/2006/main"), rPrElem.FirstChild);
                    }
                }
                else
                {
                    insertNode = rPrElem.InsertAfter(rElem.OwnerDocument.CreateElement("a:solidFill", "http://schemas.openxmlformats.org/drawingml/2006/main"), lnNode);
                }

                XmlElement colorElem = insertNode.AppendChild(rElem.OwnerDocument.CreateElement("a:srgbClr", @"http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;

                // ToArgb packs alpha, red, green and blue into one value. For an opaque colour the
                // hex string has eight digits beginning with the alpha "ff", and Substring(2)
                // keeps RRGGBB. Example: red 0xFFFF0000 gives "ffff0000" and then "ff0000".
                String color = Convert.ToString(settingData.FontColor.ToArgb(), 16).Substring(2);

                colorElem.SetAttribute("val", color);
            }

            // 指定しない is the setting value that leaves the font unchanged. Any other value is
            // written as the typeface of both a:latin and a:ea.
            if (settingData.FontName != "指定しない")
            {
                // フォント名を変更する場合

                XmlElement latinElem = rPrElem.SelectSingleNode("a:latin", this.NsMgr) as XmlElement;
                //a:latinが無ければ挿入する
                if (latinElem == null)
                {
                    //a:latin要素が無い場合は挿入する位置を識別するにPowerPoint2007ドキュメントの順序（CT_TextCharacterProperties内）を確認し挿入する
                    List<String> endPoint = new List<string>();

                    endPoint.Add("a:uFill");
                    endPoint.Add("a:uFillTx");
                    endPoint.Add("a:uLn");
                    endPoint.Add("a:uLnTx");
                    endPoint.Add("a:highlight");
                    endPoint.Add("a:effectLst");
                    endPoint.Add("a:effectDag");
                    endPoint.Add("a:noFill");
                    endPoint.Add("a:solidFill");
                    endPoint.Add("a:gradFill");
                    endPoint.Add("a:blipFill");
                    endPoint.Add("a:pattFill");
                    endPoint.Add("a:pattFill");
                    endPoint.Add("a:grpFill");
                    endPoint.Add("a:ln");

                    XmlNode tempNode = null;

                    // a:latin is placed after the first child found from this list, so it follows
                    // the elements that come before it in schema order.
                    foreach (string element in endPoint)
                    {
                        tempNode = rPrElem.SelectSingleNode(element, this.NsMgr);
                        if (tempNode != null)
                        {
                            break;
                        }
                    }

                    // When none of the listed elements is present, a:latin becomes the first child
                    // of rPr, or its only child when rPr is empty.
                    if (tempNode == null)
                    {
                        if (rPrElem.FirstChild == null)
                        {
                            latinElem = rPrElem.AppendChild(rElem.OwnerDocument.CreateElement("a:latin", @"http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
                        }
                        else
                        {
                            latinElem = rPrElem.InsertBefore(rElem.OwnerDocument.CreateElement("a:latin", @"http://schemas.openxmlformats.org/drawingml/2006/main"), rPrElem.FirstChild) as XmlElement;
                        }
                    }
                    else
                    {
                        latinElem = rPrElem.InsertAfter(rElem.OwnerDocument.CreateElement("a:latin", @"http://schemas.openxmlformats.org/drawingml/2006/main"), tempNode) as XmlElement;
                    }
                }

                latinElem.SetAttribute("typeface", settingData.FontName);

                // An existing a:ea takes the same typeface. A missing one is inserted directly
                // after a:latin.
                XmlElement eaElem = rPrElem.SelectSingleNode("a:ea", this.NsMgr) as XmlElement;
                if (eaElem != null)
                {
                    eaElem.SetAttribute("typeface", settingData.FontName);
                }
                else
                {
                    eaElem = rPrElem.InsertAfter(rElem.OwnerDocument.CreateElement("a:ea", @"http://schemas.openxmlformats.org/drawingml/2006/main"), latinElem) as XmlElement;
                    eaElem.SetAttribute("typeface", settingData.FontName);
                }
            }
            // A FontSize of 0 leaves the size unchanged. sz is written in hundredths of a point,
            // so a size of 12 becomes 1200.
            if (settingData.FontSize != 0)
            {
                // フォントサイズを変更する場合
                double size = settingData.FontSize * 100;
                rPrElem.SetAttribute("sz", size.ToString());
            }

            // 文字を太字にする場合
            if (settingData.IsBold)
            {
                // The bold, italic and underline flags only ever set attributes. A false flag
                // leaves any existing b, i or u value on the run untouched.
                rPrElem.SetAttribute("b", "1");
            }

            // 文字を斜体にする場合
            if (settingData.IsItalic)
            {
                rPrElem.SetAttribute("i", "1");
            }

            // 文字に下線を付ける場合
            if (settingData.IsUnderline)
            {
                rPrElem.SetAttribute("u", "sng");
            }
        }

        /// <summary>
        /// 画像の座標の比較をするフレーム
        /// </summary>
        /// <param name="oldElem">旧側の要素</param>
        /// <param name="newElem">新側の要素</param>
        /// <returns>差分チェックの結果</returns>
        protected DiffResult SetDiffStyleForFrame(XmlElement newElem, XmlElement oldElem)
        {
            // The point fields are cleared so that a record never carries coordinates from an
            // earlier element. The checks below fill them again.
            string randamId = string.Empty;
            _oldPointX = "";
            _oldPointY = "";
            _newPointX = "";
            _newPointY = "";

            DiffResult ret = DiffResult.Same;

            // The checks run in a fixed order, and only the first failing one outlines both frames
            // and writes a record with a fresh GUID. Later failures only add their flag. When
            // sizes differ, this check fills the point fields through GetImgCoordinates before the
            // resize record is written.
            if (!IsSameImg_Size(newElem, oldElem))
            {
                Guid guid = Guid.NewGuid();
                randamId = guid.ToString();

                SetFrameStyle(newElem, DiffStyle.ChangeImage);
                SetFrameStyle(oldElem, DiffStyle.ChangeImage);

                ret |= DiffResult.Resize;
                DiffFlagSetting.RecordChangedInfo(_oldPointX, _oldPointY, _newPointX, _newPointY, _slideID, randamId ,DiffResult.Resize);
            }

            // IsSameImg_Coordinates runs on every call and overwrites the point fields, so move
            // and change records carry its values. Example: a frame that is both resized and moved
            // returns Resize | Move with a single record of kind Resize.
            if (!IsSameImg_Coordinates(newElem, oldElem))
            {
                if (ret == DiffResult.Same)
                {
                    Guid guid = Guid.NewGuid();
                    randamId = guid.ToString();

                    SetFrameStyle(newElem, DiffStyle.ChangeImage);
                    SetFrameStyle(oldElem, DiffStyle.ChangeImage);

                    DiffFlagSetting.RecordChangedInfo(_oldPointX, _oldPointY, _newPointX, _newPointY, _slideID, randamId, DiffResult.Move);
                }

                ret |= DiffResult.Move;
            }

            // A content difference on its own writes a Change record. After an earlier failure it
            // only adds the Change flag.
            if (!IsSameImg_Content(newElem, oldElem))
            {
                
                if (ret == DiffResult.Same)
                {
                    
                    Guid guid = Guid.NewGuid();
                    randamId = guid.ToString();

                    SetFrameStyle(newElem, DiffStyle.ChangeImage);
                    SetFrameStyle(oldElem, DiffStyle.ChangeImage);

                    DiffFlagSetting.RecordChangedInfo(_oldPointX, _oldPointY, _newPointX, _newPointY, _slideID, randamId,DiffResult.Change);
                }
                
                ret |= DiffResult.Change;
            }


            // The 2007 settings are checked only when the 2003 settings match. A mismatch in
            // either one produces the same Change flag and record.
            if (!IsSameImg_Color_2003(newElem, oldElem))
            {
                if (ret == DiffResult.Same)
                {
                    
                    Guid guid = Guid.NewGuid();
                    randamId = guid.ToString();

                    SetFrameStyle(newElem, DiffStyle.ChangeImage);
                    SetFrameStyle(oldElem, DiffStyle.ChangeImage);

                    DiffFlagSetting.RecordChangedInfo(_oldPointX, _oldPointY, _newPointX, _newPointY, _slideID, randamId, DiffResult.Change);
                }
                
                ret |= DiffResult.Change;
            }
            else if (!IsSameImg_Color_2007(newElem, oldElem))
            {
                if (ret == DiffResult.Same)
                {
                    
                    randamId = Guid.NewGuid().ToString();

                    SetFrameStyle(newElem, DiffStyle.ChangeImage);
                    SetFrameStyle(oldElem, DiffStyle.ChangeImage);

                    DiffFlagSetting.RecordChangedInfo(_oldPointX, _oldPointY, _newPointX, _newPointY, _slideID, randamId, DiffResult.Change);
                    
                }

                ret |= DiffResult.Change;
            }

            return ret;
        }

        /// <summary>
        /// 同じか？
        /// </summary>
        /// <param name="newElem"></param>
        /// <param name="oldElem"></param>
        /// <returns></returns>
        protected bool IsSameImg_Content(XmlNode newElem, XmlNode oldElem)
        {
            // Only text content is compared, so differences held only in attributes do not count
            // here. Two elements without any text are always treated as the same.
            bool isSame = false;
            if (newElem.InnerText == oldElem.InnerText)
            {
                isSame = true;
            }
            return isSame;
        }


        protected bool IsSameImg_Color_2003(XmlNode newElem, XmlNode oldElem)
        {
            bool isSame = false;
            // Each side reads the thresh value of the first a:biLevel under p:blipFill/a:blip,
            // using "0" when that element is missing. Then a:lum contrast is read the same way,
            // and both pairs must match as strings. An element present without the attribute reads
            // as an empty string, which does not equal the "0" used for a missing element.
            XmlNode xmlOldBiLevel = (oldElem.SelectSingleNode(".//p:blipFill/a:blip/a:biLevel",NsMgr));
            XmlNode xmlNewBiLevel = newElem.SelectSingleNode(".//p:blipFill/a:blip/a:biLevel", NsMgr);
            String oldBiLevel = xmlOldBiLevel == null? "0": GetAttributeValue(xmlOldBiLevel, "thresh");
            String newBiLevel = xmlNewBiLevel == null ? "0" : GetAttributeValue(xmlNewBiLevel, "thresh");
            if (newBiLevel.Equals(oldBiLevel))
            {
                isSame = true;
            }

            if (isSame)
            {
                isSame = false;
                xmlOldBiLevel = (oldElem.SelectSingleNode(".//p:blipFill/a:blip/a:lum", NsMgr));
                xmlNewBiLevel = newElem.SelectSingleNode(".//p:blipFill/a:blip/a:lum", NsMgr);
                oldBiLevel = xmlOldBiLevel == null ? "0" : GetAttributeValue(xmlOldBiLevel, "contrast");
                newBiLevel = xmlNewBiLevel == null ? "0" : GetAttributeValue(xmlNewBiLevel, "contrast");
                if (newBiLevel.Equals(oldBiLevel))
                {
                    isSame = true;
                }
            }

            return isSame;
        }

        protected bool IsSameImg_Color_2007(XmlNode newElem, XmlNode oldElem)
        {
            bool isSame = false;
            
            // Compares the prst value of the first a:prstGeom anywhere in each element, then the
            // bright value of a:lum under p:blipFill/a:blip. A missing element on either check
            // defaults to "0".
            XmlNode xmlOldBiLevel = oldElem.SelectSingleNode(".//a:prstGeom", NsMgr);
            XmlNode xmlNewBiLevel = newElem.SelectSingleNode(".//a:prstGeom", NsMgr);
            String oldBiLevel = xmlOldBiLevel == null ? "0" : GetAttributeValue(xmlOldBiLevel, "prst");
            String newBiLevel = xmlNewBiLevel == null ? "0" : GetAttributeValue(xmlNewBiLevel, "prst");
            if (newBiLevel.Equals(oldBiLevel))
            {
                isSame = true;
            }

            if (isSame)
            {
                isSame = false;
                xmlOldBiLevel = (oldElem.SelectSingleNode(".//p:blipFill/a:blip/a:lum", NsMgr));
                xmlNewBiLevel = newElem.SelectSingleNode(".//p:blipFill/a:blip/a:lum", NsMgr);
                oldBiLevel = xmlOldBiLevel == null ? "0" : GetAttributeValue(xmlOldBiLevel, "bright");
                newBiLevel = xmlNewBiLevel == null ? "0" : GetAttributeValue(xmlNewBiLevel, "bright");
                if (newBiLevel.Equals(oldBiLevel))
                {
                    isSame = true;
                }
            }


            return isSame;
        }

        protected string[] GetImgCoordinates(XmlNode newElem,XmlNode oldElem)
        {
            XmlNode xmlNewXfrm = null;
             // A graphicFrame keeps its transform in p:xfrm, and other shapes keep it in a:xfrm.
             // The first child of the transform is read as the offset, so the element must have a
             // transform whose first child carries numeric x and y, or the lookup or parse throws.
             if (newElem.LocalName == "graphicFrame")
             {
                 xmlNewXfrm = newElem.SelectSingleNode(".//p:xfrm", NsMgr);
             }
             else
             {
                 xmlNewXfrm = newElem.SelectSingleNode(".//a:xfrm", NsMgr);
             }

             double tempNewPointX = Double.Parse(GetAttributeValue(xmlNewXfrm.FirstChild, "x"));
             double tempNewPointY = Double.Parse(GetAttributeValue(xmlNewXfrm.FirstChild, "y"));
             // Each grpSp ancestor, nearest first, maps the point from the group's child space
             // into its parent's space. The child offset held in the third child of the group's
             // a:xfrm is subtracted, the result is scaled by the rates from GetSizeRate, and the
             // group offset from its first child is added. Example: x 1000, child offset 500,
             // width rate 2 and group offset 2000 give (1000 - 500) * 2 + 2000 = 3000.
             for (XmlNode xmlGrpSp = newElem.ParentNode; xmlGrpSp != null; xmlGrpSp = xmlGrpSp.ParentNode)
             {
                 if (xmlGrpSp.LocalName == "grpSp")
                 {
                     XmlNode node = xmlGrpSp.SelectSingleNode("./p:grpSpPr/a:xfrm",NsMgr);
                     double widthRate;
                     double highRate;
                     DifferenceExtraction.GetSizeRate(node, out widthRate, out highRate);

                     tempNewPointX = (tempNewPointX - Double.Parse(GetAttributeValue(node.ChildNodes[2], "x"))) * widthRate;
                     tempNewPointY = (tempNewPointY - Double.Parse(GetAttributeValue(node.ChildNodes[2], "y"))) * highRate;
                     tempNewPointX = tempNewPointX + Double.Parse(GetAttributeValue(node.FirstChild, "x"));
                     tempNewPointY = tempNewPointY + Double.Parse(GetAttributeValue(node.FirstChild, "y"));
                 }
             }


             XmlNode xmlOldXfrm = null;
             if (oldElem.LocalName == "graphicFrame")
             {
                 xmlOldXfrm = oldElem.SelectSingleNode(".//p:xfrm", NsMgr);
             }
             else
             {
                 xmlOldXfrm = oldElem.SelectSingleNode(".//a:xfrm", NsMgr);
             }

             double tempOldPointX = Double.Parse(GetAttributeValue(xmlOldXfrm.FirstChild, "x"));
             double tempOldPointY = Double.Parse(GetAttributeValue(xmlOldXfrm.FirstChild, "y"));
             for (XmlNode xmlOldGrpSp = oldElem.ParentNode; xmlOldGrpSp != null; xmlOldGrpSp = xmlOldGrpSp.ParentNode)
             {
                 if (xmlOldGrpSp.LocalName == "grpSp")
                 {
                     XmlNode node = xmlOldGrpSp.SelectSingleNode("./p:grpSpPr/a:xfrm",NsMgr);
                     double widthRate;
                     double highRate;
                     DifferenceExtraction.GetSizeRate(node, out widthRate, out highRate);

                     tempOldPointX = (tempOldPointX - Double.Parse(GetAttributeValue(node.ChildNodes[2], "x"))) * widthRate;
                     tempOldPointY = (tempOldPointY - Double.Parse(GetAttributeValue(node.ChildNodes[2], "y"))) * highRate;
                     tempOldPointX = tempOldPointX + Double.Parse(GetAttributeValue(node.FirstChild, "x"));
                     tempOldPointY = tempOldPointY + Double.Parse(GetAttributeValue(node.FirstChild, "y"));
                 }
             }


             // Adding 0.5 before the int cast rounds non-negative values to the nearest whole
             // number, so 2999.5 becomes 3000.
             _newPointX = ((int)(tempNewPointX + 0.5)).ToString();
             _newPointY = ((int)(tempNewPointY + 0.5)).ToString();
             _oldPointX = ((int)(tempOldPointX + 0.5)).ToString();
             _oldPointY = ((int)(tempOldPointY + 0.5)).ToString();


             // The array order is new X, new Y, old X, old Y. IsSameImg_Size ignores the returned
             // array and relies only on the fields set above.
             string[] pointArray = new string[4];
             pointArray[0] = _newPointX;
             pointArray[1] = _newPointY;
             pointArray[2] = _oldPointX;
             pointArray[3] = _oldPointY;
             return pointArray;
        }



        protected bool IsSameImg_Coordinates(XmlNode newElem, XmlNode oldElem)
        {
             XmlNode xmlNewXfrm = null;
             if (newElem.LocalName == "graphicFrame")
             {
                 xmlNewXfrm = newElem.SelectSingleNode(".//p:xfrm", NsMgr);
             }
             else
             {
                 xmlNewXfrm = newElem.SelectSingleNode(".//a:xfrm", NsMgr);
             }

             double tempNewPointX = Double.Parse(GetAttributeValue(xmlNewXfrm.FirstChild, "x"));
             double tempNewPointY = Double.Parse(GetAttributeValue(xmlNewXfrm.FirstChild, "y"));
             // Unlike GetImgCoordinates, a group ancestor only shifts the point by the group
             // offset minus the child offset, with no scaling. Example: x 1000 in a group with
             // offset 2000 and child offset 500 gives 2500.
             for (XmlNode xmlGrpSp = newElem.ParentNode; xmlGrpSp != null; xmlGrpSp = xmlGrpSp.ParentNode)
             {
                 if (xmlGrpSp.LocalName == "grpSp")
                 {
                     XmlNode node = xmlGrpSp.SelectSingleNode("./p:grpSpPr/a:xfrm",NsMgr);

                     tempNewPointX = tempNewPointX + Double.Parse(GetAttributeValue(node.FirstChild, "x"));
                     tempNewPointY = tempNewPointY + Double.Parse(GetAttributeValue(node.FirstChild, "y"));
                     tempNewPointX = tempNewPointX - Double.Parse(GetAttributeValue(node.ChildNodes[2], "x"));
                     tempNewPointY = tempNewPointY - Double.Parse(GetAttributeValue(node.ChildNodes[2], "y"));
                 }
                 
             }

            
             XmlNode xmlOldXfrm = null;
             if (oldElem.LocalName == "graphicFrame")
             {
                 xmlOldXfrm = oldElem.SelectSingleNode(".//p:xfrm", NsMgr);
             }
             else
             {
                 xmlOldXfrm = oldElem.SelectSingleNode(".//a:xfrm", NsMgr);
             }

             double tempOldPointX = Double.Parse(GetAttributeValue(xmlOldXfrm.FirstChild, "x"));
             double tempOldPointY = Double.Parse(GetAttributeValue(xmlOldXfrm.FirstChild, "y"));
             for (XmlNode xmlOldGrpSp = oldElem.ParentNode; xmlOldGrpSp != null; xmlOldGrpSp = xmlOldGrpSp.ParentNode)
             {
                 if (xmlOldGrpSp.LocalName == "grpSp")
                 {
                     XmlNode node = xmlOldGrpSp.SelectSingleNode("./p:grpSpPr/a:xfrm", NsMgr);

                     tempOldPointX = tempOldPointX + Double.Parse(GetAttributeValue(node.FirstChild, "x"));
                     tempOldPointY = tempOldPointY + Double.Parse(GetAttributeValue(node.FirstChild, "y"));
                     tempOldPointX = tempOldPointX - Double.Parse(GetAttributeValue(node.ChildNodes[2], "x"));
                     tempOldPointY = tempOldPointY - Double.Parse(GetAttributeValue(node.ChildNodes[2], "y"));

                 }

             }
            

             // CustomXml must contain a colWidth2 element, or this line throws. The old and new
             // shapes are compared as if they sit that distance apart horizontally, and
             // IsNewColumnLeft decides which side is on the left.
             double oldCellWidth = Double.Parse(this.CustomXml.SelectSingleNode(".//colWidth2", NsMgr).InnerText);

             double coordinates_x;
             double coordinates_y;
             if (DiffStyle.IsNewColumnLeft == true)
             {
                 // Differences are divided by 127 and rounded to one decimal place, away from
                 // zero. A horizontal gap off by 6 gives 0.047, which rounds to 0.0 and counts as
                 // the same, while 7 gives 0.055, which rounds to 0.1 and counts as moved. Example
                 // with IsNewColumnLeft set: colWidth2 5000000, new x 100000 and old x 5100000
                 // give exactly 0.
                 coordinates_x = Math.Round(((tempNewPointX + oldCellWidth) - tempOldPointX) / 127, 1, MidpointRounding.AwayFromZero);
                 coordinates_y = Math.Round((tempNewPointY - tempOldPointY) / 127, 1, MidpointRounding.AwayFromZero);
             }
             else
             {
                 coordinates_x = Math.Round(((tempOldPointX + oldCellWidth) - tempNewPointX) / 127, 1, MidpointRounding.AwayFromZero);
                 coordinates_y = Math.Round((tempNewPointY - tempOldPointY) / 127, 1, MidpointRounding.AwayFromZero);
             }


             // The new point fields keep the summed new offsets, and the old ones get the rounded
             // differences added. SetDiffStyleForFrame records these values for move and change
             // entries.
             _newPointX = tempNewPointX.ToString();
             _newPointY = tempNewPointY.ToString();
             _oldPointX = (tempOldPointX + coordinates_x).ToString();
             _oldPointY = (tempOldPointY + coordinates_y).ToString();

             // Both rounded differences must be exactly 0.0 for the positions to count as the
             // same.
             if (coordinates_x != 0 || coordinates_y != 0)
             {
                 return false;
             }
             else
             {
                 return true;
             }
        }

        protected bool IsSameImg_Size(XmlElement newElem, XmlElement oldElem)
        {
            string newWidth = "";
            string newHight = "";
            string oldWidth = "";
            string oldHight = "";


            // The extent is taken from a:xfrm/a:ext, or from p:xfrm/a:ext when that is missing. A
            // side with neither keeps empty strings, so two elements that both lack an extent
            // count as the same size.
            XmlElement extNewElem = newElem.SelectSingleNode(".//a:xfrm/a:ext", NsMgr) as XmlElement;
            if (extNewElem == null)
            {
                extNewElem = newElem.SelectSingleNode(".//p:xfrm/a:ext", NsMgr) as XmlElement;
            }
            if (extNewElem != null)
            {
                newWidth = extNewElem.GetAttribute("cx");
                newHight = extNewElem.GetAttribute("cy");
            }


            XmlElement ExtOldElem = oldElem.SelectSingleNode(".//a:xfrm/a:ext", NsMgr) as XmlElement;
            if (ExtOldElem == null)
            {
                ExtOldElem = oldElem.SelectSingleNode(".//p:xfrm/a:ext", NsMgr) as XmlElement;
            }
            if (ExtOldElem != null)
            {
                oldWidth = ExtOldElem.GetAttribute("cx");
                oldHight = ExtOldElem.GetAttribute("cy");
            }

            // cx and cy are compared as strings, not numbers. On a mismatch, GetImgCoordinates
            // fills the point fields for the resize record, and it throws if either side has no
            // readable offset.
            if (newWidth == oldWidth && newHight == oldHight)
            {
                return true;
            }
            else
            {
                GetImgCoordinates(newElem, oldElem);
                return false;
            }
        }

        virtual protected void SetFrameStyle(XmlElement element, ImageSetting settingData)
        {
            // Subclasses may override this method. The base version outlines the first p:spPr
            // found in the element and does nothing when there is none.
            XmlElement spPrElem = element.SelectSingleNode(".//p:spPr", NsMgr) as XmlElement;

            List<String> nodeNameList = new List<string>();
            nodeNameList.Add("a:noFill");
            nodeNameList.Add("a:solidFill");
            nodeNameList.Add("a:gradFill");
            nodeNameList.Add("a:blipFill");
            nodeNameList.Add("a:pattFill");
            nodeNameList.Add("a:grpFill");
            nodeNameList.Add("a:prstGeom");
            nodeNameList.Add("a:custGeom");
            nodeNameList.Add("a:xfrm");

            if (spPrElem == null)
            {
                return;
            }

            // The first a:ln found in p:spPr is removed and a new one is built, so the diff
            // outline replaces the line the shape had.
            XmlElement elem = spPrElem.SelectSingleNode(".//a:ln", NsMgr) as XmlElement;
            if (elem != null)
            {
                elem.ParentNode.RemoveChild(elem);
            }

            XmlNode tempNode = null;
            // The list runs from the fills back through geometry to the transform, so the first
            // match is the latest of these elements present in p:spPr. The new a:ln goes directly
            // after it, or becomes the first child when none is present.
            foreach (String nodeName in nodeNameList)
            {
                tempNode = spPrElem.SelectSingleNode(string.Format("{0}", nodeName), NsMgr);
                if (tempNode != null)
                {
                    break;
                }
            }

            if (tempNode == null)
            {
                if (spPrElem.FirstChild == null)
                {
                    elem = spPrElem.AppendChild(spPrElem.OwnerDocument.CreateElement("a:ln", "http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
                }
                else
                {
                    elem = spPrElem.InsertBefore(spPrElem.OwnerDocument.CreateElement("a:ln", "http://schemas.openxmlformats.org/drawingml/2006/main"), spPrElem.FirstChild) as XmlElement;
                }
            }
            else
            {
                elem = spPrElem.InsertAfter(spPrElem.OwnerDocument.CreateElement("a:ln", "http://schemas.openxmlformats.org/drawingml/2006/main"), tempNode) as XmlElement;
            }


            if (settingData.ImageLineSize > 0)
            {
                // The width is ImageLineSize times 12700 EMUs per point, rounded to the nearest
                // integer, so 1.5 gives 19050. A size of 0 or less leaves w unset.
                int size = (int)(settingData.ImageLineSize * 12700 + 0.5);
                elem.SetAttribute("w", size.ToString());
            }


            if (settingData.IsUseLineColor)
            {
                // The a:ln was just created empty, so a new a:solidFill with an a:srgbClr child is
                // appended to it. The colour string drops the alpha digits, as in SetTextStyle.
                XmlNode fillElem = elem.SelectSingleNode(".//a:solidFill", NsMgr);
                XmlElement colorElem = null;
                if (fillElem == null)
                {
                    fillElem = elem.AppendChild(spPrElem.OwnerDocument.CreateElement("a:solidFill", @"http://schemas.openxmlformats.org/drawingml/2006/main"));
                    colorElem = fillElem.AppendChild(spPrElem.OwnerDocument.CreateElement("a:srgbClr", @"http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
                }
                else
                {
                    colorElem = elem.SelectSingleNode(".//a:srgbClr", NsMgr) as XmlElement;
                    if (colorElem == null)
                    {
                        colorElem = fillElem.AppendChild(spPrElem.OwnerDocument.CreateElement("a:srgbClr", @"http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
                    }
                }

                String color = Convert.ToString(settingData.LineColor.ToArgb(), 16).Substring(2);


                colorElem.SetAttribute("val", color);
            }

            {
                // A dash preset is always written, solid when the line name is unknown. An
                // a:prstDash found anywhere in p:spPr is reused; otherwise one is appended to the
                // new a:ln after its fill.
                string lineTypeValue = GetLineTypeValue(settingData);
                XmlElement lineTypeElem = spPrElem.SelectSingleNode(".//a:prstDash", NsMgr) as XmlElement;
                if (lineTypeElem == null)
                {
                    lineTypeElem = elem.AppendChild(spPrElem.OwnerDocument.CreateElement("a:prstDash", @"http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
                }
                lineTypeElem.SetAttribute("val", lineTypeValue);
            }
        }

        //表中値で取得
        protected string GetLineTypeValue(ImageSetting settingData)
        {
            // Maps the line names offered in the settings to DrawingML prstDash presets. An
            // unknown or null name falls to the default and yields solid.
            string original = settingData.ImageLineName;
            string result = "";

            switch (original)
            {
                case "実線":
                    result = "solid";
                    break;
                case "点線（丸）":
                    result = "sysDot";
                    break;
                case "点線（角）":
                    result = "sysDash";
                    break;
                case "破線":
                    result = "dash";
                    break;
                case "一点鎖線":
                    result = "dashDot";
                    break;
                case "長破線":
                    result = "lgDash";
                    break;
                case "長鎖線":
                    result = "lgDashDot";
                    break;
                case "長二点鎖線":
                    result = "lgDashDotDot";
                    break;
                default:
                    result = "solid";
                    break;
            }
            return result;
        }

        /// <summary>
        /// 図のxmlを取得する
        /// </summary>
        /// <param name="rId"></param>
        /// <returns></returns>
        protected XmlDocument GetRelatedXml(string rId)
        {

            // The relationship part sits in a _rels folder beside the slide. For a slide URL
            // /ppt/slides/slide1.xml the path becomes /ppt/slides/_rels/slide1.xml.rels, with any
            // backslashes from the path APIs turned into forward slashes.
            string slidefileName = Path.GetFileName(SlideUrl); 
            string slidefolderName = Path.GetDirectoryName(SlideUrl);
            string relspath = Path.Combine(slidefolderName, @"_rels\" + slidefileName + ".rels");
            relspath = relspath.Replace('\\', '/');

            // スライドのリレーションシップXML取得
            XmlDocument slideRelsDoc = PPTXmlAccessor.GetXmlDocumentFromCacheBlank(PPTFileName, relspath);
            // The rId is placed in the XPath as a quoted literal. A missing relationship, or one
            // with an empty Target, returns null instead of throwing.
            XmlElement targetElem = slideRelsDoc.SelectSingleNode(string.Format(".//rel:Relationship[@Id='{0}']", rId), NsMgr) as XmlElement;
            if (targetElem == null)
            {
                return null;
            }

            String target = targetElem.GetAttribute("Target");
            if (string.IsNullOrEmpty(target))
            {
                return null;
            }

            // Relative targets such as "../media/x.xml" are resolved against a drive-rooted
            // absolute URI built from the slide path. The prefix is then cut off again to get the
            // part path (Mono keeps a "/" before the drive, so it is trimmed first).
            Uri slideDocUri = new Uri("c:" + SlideUrl, UriKind.Absolute);
            Uri targetUri = new Uri(slideDocUri, target);

            return PPTXmlAccessor.GetXmlDocumentFromCacheBlank(PPTFileName, targetUri.AbsolutePath.TrimStart('/').Substring(2));
        }

        /// <summary>
        /// 図のxmlを更新する
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="rId"></param>
        protected void UpDateRelatedXml(XmlDocument xmlDoc, string rId)
        {

            // Resolves rId exactly as GetRelatedXml does, so a document read there and edited is
            // written back under the same part path. When the relationship or its target is
            // missing, nothing is written.
            string slidefileName = Path.GetFileName(SlideUrl);
            string slidefolderName = Path.GetDirectoryName(SlideUrl);
            string relspath = Path.Combine(slidefolderName, @"_rels\" + slidefileName + ".rels");
            relspath = relspath.Replace('\\', '/');

            // スライドのリレーションシップXML取得
            XmlDocument slideRelsDoc = PPTXmlAccessor.GetXmlDocumentFromCacheBlank(PPTFileName, relspath);
            XmlElement targetElem = slideRelsDoc.SelectSingleNode(string.Format(".//rel:Relationship[@Id='{0}']", rId), NsMgr) as XmlElement;
            if (targetElem == null)
            {
                return;
            }

            String target = targetElem.GetAttribute("Target");
            if (string.IsNullOrEmpty(target))
            {
                return;
            }

            Uri slideDocUri = new Uri("c:" + SlideUrl, UriKind.Absolute);
            Uri targetUri = new Uri(slideDocUri, target);

            PPTXmlAccessor.WriteXmlDocumentToCache(xmlDoc, PPTFileName, targetUri.AbsolutePath.TrimStart('/').Substring(2));
        }

        /// <summary>
        /// 見た目によって差分のスタイルを設定する処理
        /// テキストボックスの比較
        /// </summary>
        /// <param name="oldElem">旧側の要素</param>
        /// <param name="newElem">新側の要素</param>
        /// <returns>差分チェックの結果</returns>
        public DiffResult SetDiffStyle_TextBoxType(XmlElement newElem, XmlElement oldElem)
        {

            // Only the first p:spPr and the first p:style found in each element are compared.
            // Position and size are left out, because CheckSpPrOuterXml drops a:xfrm before
            // comparing.
            XmlNode newSpPrNode = newElem.SelectSingleNode(".//p:spPr",NsMgr);
            XmlNode oldSpPrNode = oldElem.SelectSingleNode(".//p:spPr",NsMgr);


            // 差分なしの場合と差分ありの場合ははじく
            if (newSpPrNode == null && oldSpPrNode == null)
            {
                // When neither side has a p:spPr, Same is returned at once, without looking at
                // p:style.
                return DiffResult.Same;
            }

            if ((newSpPrNode != null && oldSpPrNode == null) || (newSpPrNode == null && oldSpPrNode != null))
            {
                // A p:spPr present on only one side is reported as a change without restyling
                // either frame.
                return DiffResult.Change;
            }


            // 差がなければさらに判定
            if (CheckSpPrOuterXml(newSpPrNode,oldSpPrNode) == DiffResult.Change)
            {
                // CheckSpPrOuterXml has already outlined both frames by the time it reports a
                // change.
                return DiffResult.Change;
            }

            XmlNode newStyleNode = newElem.SelectSingleNode(".//p:style",NsMgr);
            XmlNode oldStyleNode = oldElem.SelectSingleNode(".//p:style",NsMgr);

            if (newStyleNode == null && oldStyleNode == null)
            {
                return DiffResult.Same;
            }

            if ((newStyleNode != null && oldStyleNode == null) || (newStyleNode == null && oldStyleNode != null))
            {
                return DiffResult.Change;
            }

            // Style children are counted first. Then each a:schemeClr on the new side is matched
            // to the old side through its parent's name, for example an a:fillRef/a:schemeClr
            // against the first a:fillRef in the old style. Style differences return Change
            // without restyling.
            if (newStyleNode.ChildNodes.Count != oldStyleNode.ChildNodes.Count)
            {
                return DiffResult.Change;
            }

            XmlNodeList fillRefList = newStyleNode.SelectNodes(".//a:schemeClr",NsMgr);

            // fillRef要素のschemeClr要素の属性値チェック
            foreach (XmlElement schemeNode in fillRefList)
            {
                String newSchemeVal = "";
                if (schemeNode.HasAttribute("val"))
                {
                    newSchemeVal = schemeNode.GetAttribute("val");
                }

                XmlElement newParentNode = schemeNode.ParentNode as XmlElement;
                // The parent's qualified name as written in the document becomes the XPath step,
                // so its prefix is resolved through NsMgr.
                XmlNode xmlTypeNode = oldStyleNode.SelectSingleNode(string.Format(".//{0}",newParentNode.Name),NsMgr);

                if (xmlTypeNode == null)
                {
                    return DiffResult.Change;
                }

                String oldSchemeVal = "";
                XmlElement oldSchemeNode = xmlTypeNode.SelectSingleNode(".//a:schemeClr",NsMgr) as XmlElement;
                // An old counterpart with another colour kind has no scheme value, which counts as
                // a change.
                if (oldSchemeNode != null && oldSchemeNode.HasAttribute("val"))
                {
                    oldSchemeVal = oldSchemeNode.GetAttribute("val");
                }

                // A val missing on both sides compares as two equal empty strings.
                if (newSchemeVal != oldSchemeVal)
                {
                    return DiffResult.Change;
                }
            }

            return DiffResult.Same;
        }

        protected DiffResult CheckSpPrOuterXml(XmlNode newSpPrNode, XmlNode oldSpPrNode)
        {
            DiffResult ret = DiffResult.Same;

            // Both sides are cloned, so removing a:xfrm and xmlns attributes never changes the
            // slide documents. The transform is left out so that size and position do not count
            // here.
            XmlNode newSpPr = newSpPrNode.Clone();

            XmlNode newSpPrXfrm = (newSpPr.SelectSingleNode(".//a:xfrm",NsMgr));
            if (newSpPrXfrm != null)
            {
                newSpPr.RemoveChild(newSpPrXfrm);
            }

            XmlNode oldSpPr = oldSpPrNode.Clone();

            XmlNode oldSpPrXfrm = (oldSpPr.SelectSingleNode(".//a:xfrm",NsMgr));
            if (oldSpPrXfrm != null)
            {
                oldSpPr.RemoveChild(oldSpPrXfrm);
            }

            // Empty xmlns attributes are removed from every descendant of both copies before their
            // serialized markup is compared.
            XmlNodeList newNodes = newSpPr.SelectNodes(".//*",NsMgr);
            foreach (XmlElement node in newNodes)
            {
                if (node.HasAttribute("xmlns") && string.IsNullOrEmpty(node.GetAttribute("xmlns")))
                {
                    node.RemoveAttribute("xmlns");
                }
            }

            XmlNodeList oldNodes = oldSpPr.SelectNodes(".//*",NsMgr);

            foreach (XmlElement node in oldNodes)
            {
                if (node.HasAttribute("xmlns") && string.IsNullOrEmpty(node.GetAttribute("xmlns")))
                {
                    node.RemoveAttribute("xmlns");
                }
            }

            // The comparison is on serialized markup, so a different attribute order also counts
            // as a change. On a change, the frames outlined are this instance's NewElement and
            // OldElement, not the nodes passed in.
            if (newSpPr.OuterXml != oldSpPr.OuterXml)
            {
                ret = DiffResult.Change;
                SetFrameStyle(this.NewElement, this.DiffStyle.ChangeImage);
                SetFrameStyle(this.OldElement, this.DiffStyle.ChangeImage);
            }

            return ret;
        }
    }
}
