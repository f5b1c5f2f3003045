/*
 * Decides how an image shape differs between the new and old slide and marks its frame. It returns
 * Delete or Add when only one side exists. With both present, the frame comparison inherited from
 * AbstractDiffStyleSetting runs first, and shape properties are compared only when the frames
 * match.
 */
using PPTCompareDLL.Enum;
using static PPTCompareDLL.Settings.Setting;
using System.Xml;
using PPTCompareDLL.Compare;
using System.Xml.XPath;
using PPTCompareDLL.Settings;

namespace PPTCompareDLL.Diff
{
    /// <summary>
    /// 画像のスタイルを設定するクラス
    /// </summary>
    public class ImageDiffStyleSetting : AbstractDiffStyleSetting
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="newElem">新ファイルのXmlElem</param>
        /// <param name="oldElem">旧ファイルのXmlElem</param>
        /// <param name="diffStyle">色設定・変更・追加・削除の画像関連を格納したクラス</param>
        /// <param name="pptFileName">比較対象PPTファイルの絶対パス。但し、旧ファイルには一時ファイルのパスが指定される</param>
        /// <param name="slideUrl">スライドのパス</param>
        /// <param name="slideId">スライドID</param>
        public ImageDiffStyleSetting(System.Xml.XmlElement newElem, System.Xml.XmlElement oldElem, DataReader diffStyle, System.Xml.XmlElement customXml, string pptFileName, string slideUrl, int slideId)
            : base(newElem, oldElem, diffStyle, customXml, pptFileName, slideUrl, slideId) { }

        /// <summary>
        /// 画像への装飾をするメソッド
        /// </summary>
        public override DiffResult SetDiffStyle()
        {
            // Only the old image exists, so its frame gets the delete style.
            if (NewElement == null)
            {
                //枠線を変更
                SetFrameStyle(OldElement, DiffStyle.DeleteImage);
                return DiffResult.Delete;
            }

            if (OldElement == null)
            {
                //枠線を変更
                SetFrameStyle(NewElement, DiffStyle.AddImage);
                return DiffResult.Add;
            }

            var result = DiffResult.Same;
            //枠線を変更
            result = this.SetDiffStyleForFrame(NewElement, OldElement);
            // spPr is checked only on frame equality, so only one of the two checks decides the
            // result.
            if (result == DiffResult.Same)
            {
                var newElemSpPr = NewElement.SelectSingleNode(".//p:spPr", NsMgr);
                var oldElemSpPr = OldElement.SelectSingleNode(".//p:spPr", NsMgr);
                if (newElemSpPr != null && oldElemSpPr != null)
                {
                    result = CheckSpPrOuterXml(newElemSpPr, oldElemSpPr);
                }
                else
                {
                    // When exactly one side has spPr, both frames get the change style; when
                    // neither has one, the result stays Same.
                    if ((newElemSpPr != null && oldElemSpPr == null) ||
                        (newElemSpPr == null && oldElemSpPr != null))
                    {
                        result = DiffResult.Change;
                        SetFrameStyle(NewElement, DiffStyle.ChangeImage);
                        SetFrameStyle(OldElement, DiffStyle.ChangeImage);
                    }
                }
            }

            return result;
        }
    }
}
