/*
 * Builds the caption cell of a diff row: given a table-cell node and a DiffResult, it picks the
 * caption text and font settings for that result. It then replaces the a:p paragraphs under the
 * cell's a:txBody with one run. That run gets DrawingML run properties (color, Latin and East
 * Asian typeface, size, bold, italic, underline) ahead of the caption text. The namespace manager
 * built in the constructor maps the prefix "a" for every XPath query here. Same, or a result whose
 * configured text is empty, leaves one empty paragraph so the cell still holds a paragraph.
 */
using PPTCompareDLL.Constant;
using PPTCompareDLL.Enum;
using static PPTCompareDLL.Settings.Setting;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PPTCompareDLL.Diff
{
    /// <summary>
    /// 差分の説明文のスタイルを設定する
    /// </summary>
    public class DiffRowTextStyle
    {
        /// <summary>
        /// 差分表示設定設定ファイル情報
        /// </summary>
        private DataReader _setting;

        /// <summary>
        /// 名前空間マネージャー
        /// </summary>
        private XmlNamespaceManager _nsMgr;

        /// <summary>
        /// The settings reader is kept for each later call, and the namespace manager is created
        /// once here and reused by every query in SetStyleForDiffRowText.
        /// </summary>
        public DiffRowTextStyle(DataReader setting)
        {
            this._setting = setting;

            XmlNameTable table = new NameTable();
            _nsMgr = new XmlNamespaceManager(table);
            // All SelectSingleNode and SelectNodes calls below use the "a" prefix, so they depend
            // on this registration to resolve it.
            _nsMgr.AddNamespace("a", DiffDefineValue.MS_DRAWINGML_URI);
        }

        /// <summary>
        /// 差分の説明文のスタイル設定
        /// </summary>
        /// <param name="tcNode">差分説明文テンプレートのノード</param>
        /// <param name="result">結果クラス</param>
        public void SetStyleForDiffRowText(XmlNode tcNode, DiffResult result)
        {
            string text = "";
            FontSetting fontSetting = null;
            // Add and Delete take both caption and font from the settings. The three slide-level
            // results use fixed labels with the add, delete or change font. Same leaves the text
            // empty and the font null. Any other value, including flag combinations such as Resize
            // together with Move, falls to the change font and its text.
            switch (result)
            {
                case DiffResult.Add:
                    text = _setting.AddFont.Text;
                    fontSetting = _setting.AddFont;
                    break;
                case DiffResult.Delete:
                    text = _setting.DeleteFont.Text;
                    fontSetting = _setting.DeleteFont;
                    break;
                case DiffResult.SlideAdd:
                    text = "スライド追加";
                    fontSetting = _setting.AddFont;
                    break;
                case DiffResult.SlideDelete:
                    text = "スライド削除";
                    fontSetting = _setting.DeleteFont;
                    break;
                case DiffResult.SlideMove:
                    text = "スライド移動";
                    fontSetting = _setting.ChangeFont;
                    break;
                // Leaving both values unset sends Same to the empty-paragraph branch below.
                case DiffResult.Same:
                    break;
                default:
                    text = _setting.ChangeFont.Text;
                    fontSetting = _setting.ChangeFont;
                    break;
            }

            // 文字列の設定を行うノード
            XmlNode txBody = tcNode.SelectSingleNode("a:txBody", _nsMgr);
            if (txBody == null)
            {
                // The new element is created in the DrawingML namespace so that later "a:txBody"
                // lookups through the manager match it.
                txBody = tcNode.AppendChild(tcNode.OwnerDocument.CreateElement("a:txBody", DiffDefineValue.MS_DRAWINGML_URI));
            }

            // テンプレートのテキストノード
            var pList = txBody.SelectNodes("a:p", _nsMgr);
            // Only a:p children are removed; other children of txBody, such as body properties,
            // stay in place.
            if (pList.Count != 0)
            {
                for (int i = 0; i < pList.Count; i++)
                {
                    txBody.RemoveChild(pList[i]);
                }
            }

            // An Add or Delete whose configured caption is empty also ends here, giving a blank
            // cell rather than a run with no text.
            if (string.IsNullOrEmpty(text) ||
                fontSetting == null)
            {
                txBody.AppendChild(txBody.OwnerDocument.CreateElement("a:p", DiffDefineValue.MS_DRAWINGML_URI));
                return;
            }

            // The run is built as a:p > a:r > a:rPr, and the a:t holding the caption is inserted
            // after a:rPr at the end, so properties precede text inside the run.
            XmlNode pNode = txBody.AppendChild(txBody.OwnerDocument.CreateElement("a:p", DiffDefineValue.MS_DRAWINGML_URI));
            XmlNode rNode = pNode.AppendChild(pNode.OwnerDocument.CreateElement("a:r", DiffDefineValue.MS_DRAWINGML_URI));

            XmlElement rPrNode = rNode.AppendChild(pNode.OwnerDocument.CreateElement("a:rPr", DiffDefineValue.MS_DRAWINGML_URI)) as XmlElement;

            // 色
            if (fontSetting.IsUseFontColor)
            {
                // 優先的に削除する文字色要素
                List<string> colorList = new List<string>();
                // The first of these fill elements found under rPr is removed before a new
                // solidFill is added, so the run does not carry two fill choices.
                colorList.Add("a:noFill");
                colorList.Add("a:solidFill");
                colorList.Add("a:gradFill");
                colorList.Add("a:blipFill");
                colorList.Add("a:pattFill");
                colorList.Add("a:pattFill");
                colorList.Add("a:grpFill");

                XmlNode fontColorNode = null;
                foreach (var colorName in colorList)
                {
                    fontColorNode = rPrNode.SelectSingleNode(string.Format(".//{0}", colorName), _nsMgr);

                    if (fontColorNode != null)
                    {
                        fontColorNode.ParentNode.RemoveChild(fontColorNode);
                        break;
                    }
                }

                // The new solidFill goes right after an a:ln if there is one, otherwise first in
                // rPr; on an empty rPr it is appended and becomes the only child.
                XmlNode currentNode = null;
                XmlNode outLineNode = rPrNode.SelectSingleNode(".//a:ln", _nsMgr);

                // 外線要素がなかった場合
                if (outLineNode == null)
                {
                    // 先頭に格納
                    if (rPrNode.FirstChild == null)
                    {
                        currentNode = rPrNode.AppendChild(rPrNode.OwnerDocument.CreateElement(
                            "a:solidFill", DiffDefineValue.MS_DRAWINGML_URI));
                    }
                    else
                    {
                        currentNode = rPrNode.InsertBefore(rPrNode.OwnerDocument.CreateElement(
                            "a:solidFill", DiffDefineValue.MS_DRAWINGML_URI), rPrNode.FirstChild);
                    }
                }
                else
                {
                    currentNode = rPrNode.InsertAfter(rPrNode.OwnerDocument.CreateElement(
                        "a:solidFill", DiffDefineValue.MS_DRAWINGML_URI), outLineNode);
                }

                XmlElement colorElem = currentNode.AppendChild(
                    currentNode.OwnerDocument.CreateElement("a:srgbClr", "http://schemas.openxmlformats.org/drawingml/2006/main"))
                    as XmlElement;
                // ToArgb packs alpha into the top byte. For opaque red (0xFFFF0000) the int is
                // -65536, Convert.ToString in base 16 gives "ffff0000", and dropping two
                // characters leaves "ff0000" for srgbClr.
                var colorString = System.Convert.ToString(fontSetting.FontColor.ToArgb(), 16).Substring(2);
                colorElem.SetAttribute("val", colorString);
            }

            // フォント設定
            if (fontSetting.FontName != "指定しない")
            {

                // テンプレートのフォント要素
                XmlElement fontNode = rPrNode.SelectSingleNode("a:latin", _nsMgr) as XmlElement;

                // This block runs only when a font name other than the "not specified" value is
                // configured. The first name from this list found in rPr is the anchor after which
                // a:latin goes. With font color on, rPr holds [solidFill], the search stops at
                // a:solidFill, and the result is [solidFill, latin, ea]. Without color, rPr is
                // empty, so latin is appended, giving [latin, ea].
                List<string> orderList = new List<string>();
                orderList.Add("a:uFill");
                orderList.Add("a:uFillTx");
                orderList.Add("a:uLn");
                orderList.Add("a:uLnTx");
                orderList.Add("a:highlight");
                orderList.Add("a:effectLst");
                orderList.Add("a:effectDag");
                orderList.Add("a:noFill");
                orderList.Add("a:solidFill");
                orderList.Add("a:gradFill");
                orderList.Add("a:blipFill");
                orderList.Add("a:pattFill");
                orderList.Add("a:pattFill");
                orderList.Add("a:grpFill");
                orderList.Add("a:ln");

                if (fontNode == null)
                {
                    XmlNode beforeNode = null;
                    foreach (var nameOrder in orderList)
                    {
                        beforeNode = rPrNode.SelectSingleNode(string.Format(".//{0}", nameOrder), _nsMgr);
                        if (beforeNode != null)
                        {
                            break;
                        }
                    }

                    //前に格納
                    if (beforeNode == null)
                    {
                        //要素がひとつもない場合
                        if (rPrNode.FirstChild == null)
                        {
                            fontNode = (XmlElement)rPrNode.AppendChild(rPrNode.OwnerDocument.CreateElement("a:latin", DiffDefineValue.MS_DRAWINGML_URI));
                        }
                        else
                        {
                            //beforeNodeがない場合、要素の先頭に格納
                            fontNode = (XmlElement)rPrNode.InsertBefore(rPrNode.OwnerDocument.CreateElement("a:latin", DiffDefineValue.MS_DRAWINGML_URI), rPrNode.FirstChild);
                        }
                    }
                    else
                    {
                        //beforeNodeがあれば、beforeNodeの後に格納
                        fontNode = (XmlElement)rPrNode.InsertAfter(rPrNode.OwnerDocument.CreateElement("a:latin", DiffDefineValue.MS_DRAWINGML_URI), beforeNode);
                    }
                }
                // The Latin and East Asian typefaces get the same name, so Latin and Japanese
                // characters in the caption use one font.
                fontNode.SetAttribute("typeface", fontSetting.FontName);

                // jaがあれば、同じフォント名に変更する。
                XmlElement fontJaNode = rPrNode.SelectSingleNode("a:ea", _nsMgr) as XmlElement;
                if (fontJaNode != null)
                {
                    fontJaNode.SetAttribute("typeface", fontSetting.FontName);
                }
                else
                {
                    // A new a:ea is placed right after a:latin, keeping the latin-then-ea order.
                    fontJaNode = (XmlElement)rPrNode.InsertAfter(rPrNode.OwnerDocument.CreateElement("a:ea", DiffDefineValue.MS_DRAWINGML_URI), fontNode);
                    fontJaNode.SetAttribute("typeface", fontSetting.FontName);
                }
            }

            // 文字の大きさ
            if (fontSetting.FontSize != 0)
            {
                // sz is in hundredths of a point, so a configured size of 12 becomes "1200". A
                // size of 0 skips the attribute and leaves the size unset on the run.
                var size = fontSetting.FontSize * 100;
                rPrNode.SetAttribute("sz", size.ToString());
            }

            // 太字
            if (fontSetting.IsBold)
            {
                rPrNode.SetAttribute("b", "1");
            }

            // 斜め
            if (fontSetting.IsItalic)
            {
                rPrNode.SetAttribute("i", "1");
            }

            // 下線
            if (fontSetting.IsUnderline)
            {
                // "sng" is the DrawingML value for a single underline.
                rPrNode.SetAttribute("u", "sng");
            }

            // 説明文を格納
            XmlNode tNode = rPrNode.ParentNode.InsertAfter(rNode.OwnerDocument.CreateElement("a:t", DiffDefineValue.MS_DRAWINGML_URI), rPrNode);
            // InnerText stores the caption as text content, so characters such as < or & are
            // escaped rather than parsed as markup.
            tNode.InnerText = text;
        }
    }
}
