/*
 * Styles a pair of text-frame XML elements, one from the new presentation and one from the old,
 * and reports the kind of difference. If one side is missing, the shape counts as added or
 * deleted, and all its text runs and its frame get that style. If both exist, the text, frame and
 * text-box results are OR'd into one flags value. A text-box change also marks both frames and
 * records a move pair through DiffFlagSetting.
 */
using System.Xml;
using PPTCompareDLL.Compare;
using PPTCompareDLL.Enum;
using static PPTCompareDLL.Settings.Setting;

namespace PPTCompareDLL.Diff
{
    /// <summary>
    /// class: 设置文本差分的样式
    /// </summary>
    public class TextDiffStyleSetting : AbstractDiffStyleSetting
    {
        /// <summary>
        /// Used to tag the move record sent to DiffFlagSetting.
        /// </summary>
        private int mSlideId;

        public TextDiffStyleSetting(XmlElement newElem, XmlElement oldElem, DataReader diffStyle,
            XmlElement customXml, string pptFileName, string slideUrl, int slideId)
            : base(newElem, oldElem, diffStyle, customXml, pptFileName, slideUrl, slideId)
        {
            mSlideId = slideId;
        }

        /// <summary>
        /// 设置差分样式
        /// </summary>
        /// <returns> 差分类型 </returns>
        public override DiffResult SetDiffStyle()
        {
            // 比较双方中某一个为空时
            if (NewElement == null)
            {
                // Each a:r run under the deleted shape gets the delete font, and then the whole
                // frame gets the delete image.
                foreach (XmlNode node in OldElement.SelectNodes(".//a:r", NsMgr))
                {
                    var ele = node as XmlElement;
                    SetTextStyle(ele, DiffStyle.DeleteFont);
                }
                SetFrameStyle(OldElement, DiffStyle.DeleteImage);
                return DiffResult.Delete;
            }

            if (OldElement == null)
            {
                foreach (XmlNode node in NewElement.SelectNodes(".//a:r", NsMgr))
                {
                    var ele = node as XmlElement;
                    SetTextStyle(ele, DiffStyle.AddFont);
                }
                SetFrameStyle(NewElement, DiffStyle.AddImage);
                return DiffResult.Add;
            }

            // Starts at Same and gathers each comparison with |=, so one result can report several
            // kinds of difference.
            var diffInfo = DiffResult.Same;
            // 第一层处理 p:nvGraphicFramePr, p:xfrm, a:custGeom, a:prstGeom, p:txBody
            // 处理文本框
            diffInfo |= SetDiffStyleForText(NewElement, OldElement);

            // 处理p:nvGraphicFramePr
            var frameDiffInfo = SetDiffStyleForFrame(NewElement, OldElement);
            diffInfo |= frameDiffInfo;
            // A frame difference returns at once, which skips the text-box check and any move
            // record.
            if (frameDiffInfo != DiffResult.Same) return diffInfo;

            // 处理p:xfrm
            // 处理a:custGeom和a:prstGeom
            var txBoxDiffInfo = SetDiffStyle_TextBoxType(NewElement, OldElement);
            diffInfo |= txBoxDiffInfo;
            // Only a Change result from the text-box comparison goes on to the marker images and
            // the move record.
            if (txBoxDiffInfo != DiffResult.Change) return diffInfo;
            // This GUID links the old and new entries of this one move pair.
            var newGuid = System.Guid.NewGuid().ToString();
            // 设置枥外差分图片
            SetFrameStyle(NewElement, DiffStyle.ChangeImage);
            SetFrameStyle(OldElement, DiffStyle.ChangeImage);
            // 获取粘贴差分图片的坐标 new [0]:locX new [1]:locY old [0]:locX old [1]:locY
            var imgLocations = GetImgCoordinates(NewElement, OldElement);
            // 记录文本框移动前后信息
            DiffFlagSetting.RecordChangedInfo(
                imgLocations[2], imgLocations[3], // 移动前差分标志的坐标
                imgLocations[0], imgLocations[1], // 移动后差分标志的坐标
                mSlideId, newGuid, DiffResult.Move);
            // Move is stored in the marker list only and is not added to the flags returned here.
            return diffInfo;
        }

    }
}
