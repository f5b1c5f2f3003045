/*
 * Marks a SmartArt shape pair as added, deleted or changed. SetDiffStyle reads the r:dm
 * relationship id from each side's dgm:relIds and loads that data part through GetRelatedXml. It
 * rebuilds the data part's dgm:whole outline from the matching image setting, stores it back with
 * UpDateRelatedXml, and restyles the shape's own a:r runs with the add or delete font. For a pair
 * present on both sides it ORs Resize, Move, text and image-color flags into one DiffResult. A
 * non-Same result is recorded with the shape's coordinates and the slide id.
 */
using System;
using System.Collections.Generic;
using PPTCompareDLL.Constant;
using PPTCompareDLL.Enum;
using static PPTCompareDLL.Settings.Setting;
using System.Xml;
using PPTCompareDLL.Settings;
using PPTCompareDLL.Package;

namespace PPTCompareDLL.Diff
{
    /// <summary>
    /// SmartArt図形の差分設定クラス
    /// </summary>
    public class SmartArtDiffStyleSetting : AbstractDiffStyleSetting
    {
        /// <summary>
        /// スライドのID
        /// </summary>
        private int mSlideId;

        /// <summary>
        /// SmartArt図形の差分設定
        /// </summary>
        /// <param name="newElem">変更後ドキュメント</param>
        /// <param name="oldElem">変更前ドキュメント</param>
        /// <param name="diffStyle">差分表示設定クラス</param>
        /// <param name="customXml">カスタムドキュメント</param>
        /// <param name="pptFileName">ファイル名</param>
        /// <param name="slideUrl">スライドパス</param>
        /// <param name="slideId">スライドID</param>
        public SmartArtDiffStyleSetting(XmlElement newElem, XmlElement oldElem, DataReader diffStyle, XmlElement customXml, string pptFileName, string slideUrl, int slideId)
            : base(newElem, oldElem, diffStyle, customXml, pptFileName, slideUrl, slideId)
        {
            // Kept so that SetDiffStyle can pass it to RecordChangedInfo.
            this.mSlideId = slideId;
        }

        /// <summary>
        /// SmartArt図形の差分を設定する
        /// </summary>
        /// <returns>差分の状態</returns>
        public override DiffResult SetDiffStyle()
        {
            XmlDocument newDoc = null;

            // 新しいPPTのSmartArtのzip要素を取得
            XmlElement newRels = null;
            string newRid = "";
            // The r:dm attribute of dgm:relIds names the relationship of the data-model part; when
            // the attribute is missing, GetAttribute yields an empty id, which is still passed to
            // GetRelatedXml.
            if (NewElement != null)
            {
                newRels = NewElement.SelectSingleNode(".//dgm:relIds ", NsMgr) as XmlElement;
                if (newRels != null)
                {
                    newRid = newRels.GetAttribute("dm", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    newDoc = GetRelatedXml(newRid);
                }
            }

            XmlDocument oldDoc = null;
            XmlElement oldRels = null;
            string oldRid = "";

            if (OldElement != null)
            {
                oldRels = OldElement.SelectSingleNode(".//dgm:relIds ", NsMgr) as XmlElement;
                if (oldRels != null)
                {
                    oldRid = oldRels.GetAttribute("dm", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    oldDoc = GetRelatedXml(oldRid);
                }
            }

            // テンプレートにまだ追加されていない図形
            if (NewElement == null && oldDoc != null)
            {
                // 文字以外のスタイル変更
                SetDiffStyleForSmartArt(oldDoc.DocumentElement
                    , DiffStyle.DeleteImage);

                // RelatedXmlを更新する
                UpDateRelatedXml(oldDoc, oldRid);

                // oldDoc is only non-null when OldElement was set, so this loop always runs on an
                // existing element; only runs under the shape element itself are restyled here.
                foreach (XmlNode node in OldElement.SelectNodes(".//a:r", NsMgr))
                {
                    XmlElement inElem = node as XmlElement;
                    // 文字スタイルを変更
                    SetTextStyle(inElem, DiffStyle.DeleteFont);
                }

                // A shape present on only one side returns here before RecordChangedInfo, so only
                // pairs present on both sides reach the recording step.
                return DiffResult.Delete;
            }

            // メインPPTから削除された図形
            if (OldElement == null && newDoc != null)
            {
                // 文字以外のスタイル変更
                SetDiffStyleForSmartArt(newDoc.DocumentElement
                    , DiffStyle.AddImage);

                // RelatedXmlを更新する
                UpDateRelatedXml(newDoc, newRid);

                // As with deletion, newDoc being non-null means NewElement is set.
                foreach (XmlNode node in NewElement.SelectNodes(".//a:r", NsMgr))
                {
                    XmlElement inElem = node as XmlElement;
                    //文字色を変更
                    SetTextStyle(inElem, DiffStyle.AddFont);
                }

                return DiffResult.Add;
            }

            // 変更前変更後のクラス
            DiffResult diffResult = DiffResult.Same;

            // 大きさ比較
            if (!IsSameImg_Size(NewElement, OldElement))
            {
                //大きさが変更された
                SetDiffStyleForSmartArt(newDoc.DocumentElement
                    , DiffStyle.ChangeImage);

                // RelatedXmlを更新する
                UpDateRelatedXml(newDoc, newRid);

                // Both data parts get the change style so the outline shows on the old and the new
                // slide alike.
                SetDiffStyleForSmartArt(oldDoc.DocumentElement
                    , DiffStyle.ChangeImage);

                // RelatedXmlを更新する
                UpDateRelatedXml(oldDoc, oldRid);

                // 変更前変更後のクラス
                diffResult |= DiffResult.Resize;
            }

            // 座標比較
            if (!IsSameImg_Coordinates(NewElement, OldElement))
            {
                // 大きさが変更されていない時にのみ、変更
                if ((diffResult & DiffResult.Resize) == DiffResult.Same)
                {
                    // 座標が変更された
                    SetDiffStyleForSmartArt(newDoc.DocumentElement
                        , DiffStyle.ChangeImage);

                    // RelatedXmlを更新する
                    UpDateRelatedXml(newDoc, newRid);

                    // This branch restyles only when Resize is not already set, because the resize
                    // branch has applied the same style. A shape both resized and moved is styled
                    // once and still returns Resize together with Move.
                    SetDiffStyleForSmartArt(oldDoc.DocumentElement
                        , DiffStyle.ChangeImage);

                    // RelatedXmlを更新する
                    UpDateRelatedXml(oldDoc, oldRid);
                }

                // 変更前変更後のクラス
                diffResult |= DiffResult.Move;
            }

            // Text differences are compared only when both data parts were loaded, and both
            // documents are stored back after the comparison.
            if (newDoc != null && oldDoc != null)
            {
                // 差違文字
                diffResult |= SetDiffStyleForText(
                        newDoc.DocumentElement, oldDoc.DocumentElement);

                // RelatedXmlを更新する
                UpDateRelatedXml(newDoc, newRid);
                // The old-side data part is stored under its own relationship id, separate from
                // the new side.
                UpDateRelatedXml(oldDoc, oldRid);
            }

            // 画像比較 バージョン2003
            if (!IsSameImg_Color_2003(NewElement, OldElement))
            {
                // 変更前変更後のクラス
                diffResult |= DiffResult.Change;
            }
            else if (!IsSameImg_Color_2007(NewElement, OldElement))
            {
                // 変更前変更後のクラス
                diffResult |= DiffResult.Change;
            }

            // 差分があるなら、設定ファイル用出力データに設定
            if (diffResult != DiffResult.Same)
            {
                // テンプレートスライド中間ファイル出力設定
                string groudId = Guid.NewGuid().ToString();

                // 座標取得
                var coordinate = GetImgCoordinates(NewElement, OldElement);

                // 差分要素設定ファイル用出力データに追加
                DiffFlagSetting.RecordChangedInfo(coordinate[2]
                    , coordinate[3], coordinate[0], coordinate[1], mSlideId
                    , groudId, diffResult);
            }
            // The 2007 color check above runs only when the 2003 check reports equal, and either
            // mismatch adds Change. Each recorded shape gets a fresh GUID as its group id, and the
            // coordinate array is passed in index order 2, 3, 0, 1.
            return diffResult;
        }

        /// <summary>
        ///  SmartArt図形のスタイルを設定
        /// </summary>
        /// <param name="element">外部情報</param>
        /// <param name="settingData">設定情報をまとめたクラス</param>
        private void SetDiffStyleForSmartArt(XmlElement element, ImageSetting settingData)
        {
            // A null root returns without changing anything.
            if (element == null)
            {
                return;
            }

            // wholeElem is dereferenced without a check, so the data part must contain dgm:whole.
            XmlElement wholeElem = element.SelectSingleNode(".//dgm:whole", NsMgr) as XmlElement;

            // The new a:ln is placed after the first of these names found under dgm:whole, or
            // first in dgm:whole when none is found.
            List<string> orderList = new List<string>();
            orderList.Add("bg");
            orderList.Add("cxnLst");
            orderList.Add("ptLst");

            XmlElement outLine = wholeElem.SelectSingleNode(".//a:ln", NsMgr) as XmlElement;

            // 元の外線設定はを削除する
            if (outLine != null)
            {
                // Removing any existing outline first means repeated calls leave a single a:ln,
                // rebuilt from the current setting.
                outLine.ParentNode.RemoveChild(outLine);
            }

            XmlNode beforeNode = null;
            foreach (string nameOrder in orderList)
            {
                beforeNode = wholeElem.SelectSingleNode(string.Format(".//{0}", nameOrder), NsMgr);
                if (beforeNode != null)
                {
                    break;
                }
            }

            if (beforeNode == null)
            {
                //要素がひとつもない場合
                if (wholeElem.FirstChild == null)
                {
                    outLine = (XmlElement)wholeElem.AppendChild(
                        wholeElem.OwnerDocument.CreateElement("a:ln", DiffDefineValue.MS_DRAWINGML_URI));
                }
                else
                {
                    //beforeNodeがない場合、要素の先頭に格納
                    outLine = (XmlElement)wholeElem.InsertBefore(
                        wholeElem.OwnerDocument.CreateElement("a:ln", DiffDefineValue.MS_DRAWINGML_URI),
                        wholeElem.FirstChild);
                }
            }
            else
            {
                //beforeNodeがあれば、beforeNodeの後に格納
                outLine = (XmlElement)wholeElem.InsertAfter(
                    wholeElem.OwnerDocument.CreateElement("a:ln", DiffDefineValue.MS_DRAWINGML_URI),
                    beforeNode);
            }

            // 線幅
            if (settingData.ImageLineSize > 0)
            {
                // ポイントに変更をする。スタイルファイルではポイントで取得する
                int ln = (int)((settingData.ImageLineSize * 12700) + 0.5);
                // Width is in EMUs, 12700 per point, and adding 0.5 before the int cast rounds to
                // nearest. So 2.5 pt gives 31750 and 0.75 pt gives 9525. A size of zero or less
                // leaves w unset.
                outLine.SetAttribute("w", ln.ToString());
            }

            // 線色
            if (settingData.IsUseLineColor)
            {
                // The search is limited to the new outline; if a solidFill exists without srgbClr,
                // a srgbClr is appended to it.
                XmlNode fillNode = outLine.SelectSingleNode(".//a:solidFill", NsMgr);
                XmlElement colorElem = null;

                // 変更したい内線色要素がなかった場合、新規追加
                if (fillNode == null)
                {
                    fillNode = outLine.AppendChild(
                        wholeElem.OwnerDocument.CreateElement("a:solidFill", DiffDefineValue.MS_DRAWINGML_URI));
                    colorElem = fillNode.AppendChild(
                         wholeElem.OwnerDocument.CreateElement("a:srgbClr", DiffDefineValue.MS_DRAWINGML_URI))
                         as XmlElement;
                }
                else
                {
                    colorElem = outLine.SelectSingleNode(".//a:srgbClr", NsMgr) as XmlElement;
                    if (colorElem == null)
                    {
                        colorElem = fillNode.AppendChild(
                             wholeElem.OwnerDocument.CreateElement("a:srgbClr", DiffDefineValue.MS_DRAWINGML_URI))
                            as XmlElement;
                    }
                }

                // Same conversion as font colors: opaque 0xFF0070C0 becomes "ff0070c0" and is
                // trimmed to "0070c0".
                var colorString = System.Convert.ToString(settingData.LineColor.ToArgb(), 16).Substring(2);
                colorElem.SetAttribute("val", colorString);
            }

            // 線のタイプ
            var lineType = GetLineTypeValue(settingData);
            // The prstDash search covers all of dgm:whole, not just the new a:ln, so an existing
            // prstDash elsewhere under it is updated instead of one being added to the outline.
            XmlElement linePresetDash = wholeElem.SelectSingleNode(".//a:prstDash", NsMgr) as XmlElement;
            if (linePresetDash == null)
            {
                linePresetDash = (XmlElement)outLine.AppendChild(
                     wholeElem.OwnerDocument.CreateElement("a:prstDash", DiffDefineValue.MS_DRAWINGML_URI));
            }
            // The dash value from GetLineTypeValue overwrites any earlier value on the element
            // found or created.
            linePresetDash.SetAttribute("val", lineType);
        }
    }
}
