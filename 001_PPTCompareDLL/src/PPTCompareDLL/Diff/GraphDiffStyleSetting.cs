/*
 * Decides how a chart on a slide differs between the new and the old presentation, and marks the
 * difference on the chart itself. SetDiffStyle reads the relationship id of the c:chart reference
 * inside NewElement and OldElement and loads each linked chart document through GetRelatedXml. It
 * then checks, in order, for a chart present on one side only, a change of size, a change of
 * position, and finally a change in the chart content. For each difference, SetDiffStyleForGraph
 * gives the chart space a border from the matching ImageSetting of DiffStyle, and the edited
 * document goes to UpDateRelatedXml. Resize, move and change cases are also recorded with a fresh
 * GUID through DiffFlagSetting.RecordChangedInfo.
 */
using System;
using System.Collections.Generic;
using PPTCompareDLL.Settings;
using System.Xml;
using PPTCompareDLL.Enum;

namespace PPTCompareDLL.Diff
{
    public class GraphDiffStyleSetting : AbstractDiffStyleSetting
    {
        private string _pptFileName = "";

        /// <summary>
        /// Slide id passed on with every change recorded by SetDiffStyle.
        /// </summary>
        private int mSlideId;

        public GraphDiffStyleSetting(XmlElement newElem, XmlElement oldElem, Setting.DataReader diffStyle, XmlElement customXml, string pptFileName, string slideUrl, int slideId)
            : base(newElem, oldElem, diffStyle, customXml, pptFileName, slideUrl, slideId)
        {
            _pptFileName = pptFileName;

            mSlideId = slideId;
        }

        /// <summary>
        /// 差分のスタイルを設定する
        /// </summary>
        public override  DiffResult SetDiffStyle()
        {
            // Each document stays null when its side has no element or no c:chart reference, and
            // the matching relationship id then stays empty.
            XmlDocument newDoc = null;
            XmlElement newChart = null;
            string rIdOfNewGraph="";
            string rIdOfOldGraph = "";
            if (NewElement != null)
            {
                // .//c:chart takes the first chart reference at any depth under the shape element.
                newChart = NewElement.SelectSingleNode(".//c:chart", NsMgr) as XmlElement;
                if (newChart != null)
                {
                    // The id attribute in the relationships namespace names the separate part that
                    // holds the chart XML; it is what GetRelatedXml receives here and what
                    // UpDateRelatedXml receives later.
                    rIdOfNewGraph = newChart.GetAttribute("id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    newDoc = GetRelatedXml(rIdOfNewGraph);
                }
            }

            XmlDocument oldDoc = null;
            XmlElement oldChart = null;
            if (OldElement != null)
            {
                oldChart = OldElement.SelectSingleNode(".//c:chart", NsMgr) as XmlElement;
                if (oldChart != null)
                {
                    rIdOfOldGraph = oldChart.GetAttribute("id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    oldDoc = GetRelatedXml(rIdOfOldGraph);
                }
            }

            // 古い画面にしかない場合
            if (NewElement == null && oldDoc != null)
            {
                SetDiffStyleForGraph(oldDoc.DocumentElement, this.DiffStyle.DeleteImage);
                UpDateRelatedXml(oldDoc, rIdOfOldGraph);

                return DiffResult.Delete;
            }
            // 新しい画面にしかない場合
            if (OldElement == null && newDoc != null)
            {
                SetDiffStyleForGraph(newDoc.DocumentElement, this.DiffStyle.AddImage);
                UpDateRelatedXml(newDoc, rIdOfNewGraph);

                return DiffResult.Add;
            }

            // ret collects flags: a chart that is both resized and moved returns Resize and Move
            // together.
            DiffResult ret = DiffResult.Same;

            // 大きさ違うの場合
            if (!IsSameImg_Size(NewElement, OldElement))
            {
                SetDiffStyleForGraph(newDoc.DocumentElement, this.DiffStyle.ChangeImage);
                UpDateRelatedXml(newDoc, rIdOfNewGraph);
                SetDiffStyleForGraph(oldDoc.DocumentElement, this.DiffStyle.ChangeImage);
                UpDateRelatedXml(oldDoc, rIdOfOldGraph);

                ret |= DiffResult.Resize;
            }
            // 座標が違う場合
            if (!IsSameImg_Coordinates(NewElement, OldElement))
            {
                // If the size check has already styled both charts, they are not styled a second
                // time and only the Move flag is added.
                if(ret == DiffResult.Same)
                {
                    SetDiffStyleForGraph(newDoc.DocumentElement, this.DiffStyle.ChangeImage);
                    UpDateRelatedXml(newDoc, rIdOfNewGraph);
                    SetDiffStyleForGraph(oldDoc.DocumentElement, this.DiffStyle.ChangeImage);
                    UpDateRelatedXml(oldDoc, rIdOfOldGraph);

                }
                ret |= DiffResult.Move;
            }

            // A resized or moved chart returns here without its content being compared, so a moved
            // chart whose data also changed is reported as Move only.
            if (ret != DiffResult.Same)
            {
                // 変更履歴の設定を行う
                String currentUniqueRecordGuid = Guid.NewGuid().ToString();
                String[] imgCoords = GetImgCoordinates(NewElement, OldElement);
                // When both flags are set, the record is marked Resize, so resize takes priority
                // in the change history while the returned value still carries both flags.
                DiffFlagSetting.RecordChangedInfo(imgCoords[2], imgCoords[3],
                    imgCoords[0], imgCoords[1], mSlideId, currentUniqueRecordGuid, (ret & DiffResult.Resize) == DiffResult.Resize ? DiffResult.Resize : DiffResult.Move);

                return ret;
            }

            // 大きさ・座標が同じ
            if ((newDoc != null) && (oldDoc != null))
            {
                // IsSameGraph removes nodes from the trees it receives, so it gets copies and the
                // documents that may be written back keep those nodes.
                XmlElement newEle = newDoc.DocumentElement.Clone() as XmlElement;
                XmlElement oldEle = oldDoc.DocumentElement.Clone() as XmlElement;
                if (!IsSameGraph(newEle, oldEle))
                {
                    SetDiffStyleForGraph(newDoc.DocumentElement, this.DiffStyle.ChangeImage);
                    UpDateRelatedXml(newDoc, rIdOfNewGraph);
                    SetDiffStyleForGraph(oldDoc.DocumentElement, this.DiffStyle.ChangeImage);
                    UpDateRelatedXml(oldDoc, rIdOfOldGraph);

                    // 変更履歴の設定を行う
                    String currentUniqueRecordGuid = Guid.NewGuid().ToString();
                    String[] imgCoords = GetImgCoordinates(NewElement, OldElement);
                    DiffFlagSetting.RecordChangedInfo(imgCoords[2], imgCoords[3],
                        imgCoords[0], imgCoords[1], mSlideId, currentUniqueRecordGuid, Enum.DiffResult.Change);

                    return DiffResult.Change;
                }
            }

            return DiffResult.Same;
        }

        /// <summary>
        /// Returns true when the serialized c:chart children of both chart spaces match as text.
        /// Before the comparison, every c:axId, c:crossAx and c:externalData element and every
        /// childless c:layout is removed from both trees, and each c:manualLayout and c:numRef
        /// block is cut from the text. Both trees are changed in place, so the caller passes
        /// clones.
        /// </summary>
        private bool IsSameGraph(XmlElement newElem, XmlElement oldElem)
        {
            // Nodes from both trees are gathered first and removed in one pass afterwards, so no
            // selected list is walked while its nodes are being taken out of the tree.
            List<XmlNode> delNodeList = new List<XmlNode>();

            XmlNodeList newAxIdList = newElem.SelectNodes(".//c:axId", NsMgr);
            foreach (XmlNode nod in newAxIdList)
            {
                delNodeList.Add(nod);
            }
            XmlNodeList newCrossAxList = newElem.SelectNodes(".//c:crossAx", NsMgr);
            foreach (XmlNode nod in newCrossAxList)
            {
                delNodeList.Add(nod);
            }
            XmlNodeList newExtList = newElem.SelectNodes(".//c:externalData", NsMgr);
            foreach (XmlNode nod in newExtList)
            {
                delNodeList.Add(nod);
            }

            XmlNodeList oldAxIdList = oldElem.SelectNodes(".//c:axId", NsMgr);
            foreach (XmlNode nod in oldAxIdList)
            {
                delNodeList.Add(nod);
            }
            XmlNodeList oldCrossAxList = oldElem.SelectNodes(".//c:crossAx", NsMgr);
            foreach (XmlNode nod in oldCrossAxList)
            {
                delNodeList.Add(nod);
            }
            XmlNodeList oldExtList = oldElem.SelectNodes(".//c:externalData", NsMgr);
            foreach (XmlNode nod in oldExtList)
            {
                delNodeList.Add(nod);
            }

            // A c:layout that has content is kept and compared; only empty ones are dropped.
            XmlNodeList newLayoutList = newElem.SelectNodes(".//c:layout", NsMgr);
            foreach (XmlNode nod in newLayoutList)
            {
                if (!nod.HasChildNodes)
                {
                    delNodeList.Add(nod);
                }
            }
            XmlNodeList oldLayoutList = oldElem.SelectNodes(".//c:layout", NsMgr);
            foreach (XmlNode nod in oldLayoutList)
            {
                if (!nod.HasChildNodes)
                {
                    delNodeList.Add(nod);
                }
            }

            foreach (XmlNode nod in delNodeList)
            {
                nod.ParentNode.RemoveChild(nod);
            }

            // c:chart is looked up as a direct child of the chart space root, after the removals
            // above.
            string newStr = newElem.SelectSingleNode("c:chart", NsMgr).OuterXml;
            string oldStr = oldElem.SelectSingleNode("c:chart", NsMgr).OuterXml;

            // ".*?" is lazy, so each match ends at its own closing tag and the content between two
            // references is still compared.
            System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex("<c:numRef>.*?</c:numRef>");
            System.Text.RegularExpressions.Regex regEx2 = new System.Text.RegularExpressions.Regex("<c:manualLayout>.*?</c:manualLayout>");
            // manualLayout blocks are cut before numRef blocks, and both strings get the same
            // treatment, so nothing inside these blocks can make the two charts differ.
            newStr = regEx.Replace(regEx2.Replace(newStr, ""), "");
            oldStr = regEx.Replace(regEx2.Replace(oldStr, ""), "");

            if (newStr != oldStr)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the chart space's shape properties with a new c:spPr that holds a border line
        /// built from settingData. The line gets a width in EMU when ImageLineSize is positive and
        /// an sRGB colour when IsUseLineColor is set, and it always gets a preset dash from
        /// GetLineTypeValue. A null element is ignored, and nothing from the removed c:spPr is
        /// carried over.
        /// </summary>
        private void SetDiffStyleForGraph(XmlElement element, Setting.ImageSetting settingData)
        {
            if (element == null)
            {
                return;
            }
            // Only the chart space's own c:spPr is replaced; those of titles, axes and series stay.
            XmlElement gEle = element.SelectSingleNode("c:spPr", NsMgr) as XmlElement;
            if (gEle != null)
            {
                gEle.ParentNode.RemoveChild(gEle);
            }

            XmlNode tempNode = null;

            // The new c:spPr goes after the first of these elements that is found, tried in list
            // order; when none is found, it becomes the first child.
            List<string> parentElem = new List<string>() { "c:chart", "c:protection", "c:pivotSource", "c:clrMapOvr", "c:style", "c:roundedCorners", "c:lang", "c:date1904" };
            foreach (string elemName in parentElem)
            {
                tempNode = element.SelectSingleNode(string.Format(".//{0}", elemName), NsMgr);
                if (tempNode != null)
                {
                    break;
                }
            }

            if (tempNode == null)
            {
                if (element.FirstChild == null)
                {
                    gEle = element.AppendChild(element.OwnerDocument.CreateElement("c:spPr", "http://schemas.openxmlformats.org/drawingml/2006/chart")) as XmlElement;
                }
                else
                {
                    gEle = element.InsertBefore(element.OwnerDocument.CreateElement("c:spPr", "http://schemas.openxmlformats.org/drawingml/2006/chart"), element.FirstChild) as XmlElement;
                }
            }
            else
            {
                gEle = element.InsertAfter(element.OwnerDocument.CreateElement("c:spPr", "http://schemas.openxmlformats.org/drawingml/2006/chart"), tempNode) as XmlElement;
            }

            // The same placement rule applies inside c:spPr: a:ln goes after the first fill,
            // geometry or transform element found, or otherwise becomes the first child.
            List<string> elemList = new List<string>() { "a:noFill", "a:solidFill", "a:gradFill", "a:blipFill", "a:pattFill", "a:grpFill", "a:prstGeom", "a:custGeom", "a:xfrm" };


            XmlElement lineEle = gEle.SelectSingleNode(".//a:ln", NsMgr) as XmlElement;
            if (lineEle != null)
            {
                lineEle.ParentNode.RemoveChild(lineEle);
            }

            tempNode = null;
            foreach (string elemName in elemList)
            {
                tempNode = gEle.SelectSingleNode(string.Format(".//{0}", elemName), NsMgr);
                if (tempNode != null)
                {
                    break;
                }
            }

            if (tempNode == null)
            {
                if (gEle.FirstChild == null)
                {
                    lineEle = gEle.AppendChild(gEle.OwnerDocument.CreateElement("a:ln", "http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
                }
                else
                {
                    lineEle = gEle.InsertBefore(gEle.OwnerDocument.CreateElement("a:ln", "http://schemas.openxmlformats.org/drawingml/2006/main"), gEle.FirstChild) as XmlElement;
                }
            }
            else
            {
                lineEle = gEle.InsertAfter(gEle.OwnerDocument.CreateElement("a:ln", "http://schemas.openxmlformats.org/drawingml/2006/main"), tempNode) as XmlElement;
            }

            // 線の太さ
            if (settingData.ImageLineSize > 0)
            {
                // Example: 1.25 pt gives 15875 EMU, and 1.00004 pt gives 12700.508, which becomes
                // 12701 after adding 0.5 and truncating in the cast.
                int point = (int)((settingData.ImageLineSize * 12700) + 0.5); // 単位EMU(1pt＝12700EMU) 四捨五入
                lineEle.SetAttribute("w", point.ToString());
            }

            // 線の色
            if (settingData.IsUseLineColor)
            {
                // The colour is written into the first a:srgbClr found under the line, or into one
                // created under a new or existing a:solidFill.
                XmlNode fillNode = lineEle.SelectSingleNode(".//a:solidFill", NsMgr);
                XmlElement colorNode = null;
                if (fillNode == null)
                {
                    fillNode = lineEle.AppendChild(gEle.OwnerDocument.CreateElement("a:solidFill", "http://schemas.openxmlformats.org/drawingml/2006/main"));
                    colorNode = fillNode.AppendChild(gEle.OwnerDocument.CreateElement("a:srgbClr", "http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
                }
                else
                {
                    colorNode = lineEle.SelectSingleNode(".//a:srgbClr", NsMgr) as XmlElement;
                    if (colorNode == null)
                    {
                        colorNode = fillNode.AppendChild(gEle.OwnerDocument.CreateElement("a:srgbClr", "http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
                    }
                }
                // ToArgb puts alpha in the top byte, and colours built by ImageSetting have alpha
                // 255, so the hex text has eight digits and dropping the first two leaves RRGGBB;
                // for example, (255,128,0) gives "ffff8000", then "ff8000".
                string colorVal = Convert.ToString(settingData.LineColor.ToArgb(), 16).Substring(2);
                colorNode.SetAttribute("val", colorVal);
            }

            // 線のスタイル
            string strLineType = GetLineTypeValue(settingData);

            // The a:prstDash is looked up anywhere in the new c:spPr; if none is found, it is
            // appended to a:ln after any fill added above.
            XmlElement prstDashNode = gEle.SelectSingleNode(".//a:prstDash", NsMgr) as XmlElement;
            if (prstDashNode == null)
            {
                prstDashNode = lineEle.AppendChild(gEle.OwnerDocument.CreateElement("a:prstDash", "http://schemas.openxmlformats.org/drawingml/2006/main")) as XmlElement;
            }
            prstDashNode.SetAttribute("val", strLineType);
        }
    }
}
