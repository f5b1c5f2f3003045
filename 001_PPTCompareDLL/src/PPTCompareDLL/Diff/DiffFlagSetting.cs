/*
 * Flags differences by placing small marker pictures on slides and keeps a shared list of marker
 * positions. RecordChangedInfo adds an old-and-new PicLocation pair, linked by one GUID, to the
 * static ImageChangedSlideList. AddShapeForDiff embeds a flag image from DiffSignUtil.DiffFlagPath
 * at a recorded position.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop.PowerPoint;
using PPTCompareDLL.Compare;
using PPTCompareDLL.Enum;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace PPTCompareDLL.Diff
{
	/// <summary>
	///     class：设置差分标志
	/// </summary>
	public class DiffFlagSetting
	{
		/// <summary>
		/// Static and never cleared in this class, so entries build up across comparisons until a
		/// caller empties the list.
		/// </summary>
		public static List<PicLocation> ImageChangedSlideList = new List<PicLocation>();
		/// <summary>
		/// Marker size in points, passed to AddPicture as the width and height.
		/// </summary>
		private const float mDiffImgWidth = 20;
		private const float mDiffImgHeight = 20;

		/// <summary>
		///   获取页的位置
		/// </summary>
		/// <param name="slideUrl"></param>
		/// <returns>页ID</returns>
		public static int GetSlideID(string slideUrl)
		{
			// For example "/ppt/slides/slide12.xml" becomes "12.xml", and splitting on '.' leaves
			// "12"; a path in any other form makes ToInt32 throw.
			var slideID = slideUrl.Replace("/ppt/slides/slide", "");
			return System.Convert.ToInt32(slideID.Split('.')[0]);
		}

		/// <summary>
		///     记录移动前后图片信息
		/// </summary>
		/// <param name="oldLocX">移动前标志图片的X轴坐标</param>
		/// <param name="oldLocY">移动前标志图片的Y轴坐标</param>
		/// <param name="newLocX">移动后标志图片的X轴坐标</param>
		/// <param name="newLocY">移动后标志图片的Y轴坐标</param>
		/// <param name="slideID">页ID</param>
		/// <param name="GUID">GUID</param>
		/// <param name="diffType">差分类型</param>
		public static void RecordChangedInfo(string oldLocX, string oldLocY, string newLocX, string newLocY, int slideID, string GUID, DiffResult diffType)
		{
			// The string coordinates are parsed with the current culture; the old entry is added
			// before the new one, so each pair sits next to each other in the list.
			var oldPic = new PicLocation();
			oldPic.LocX = System.Convert.ToSingle(oldLocX);
			oldPic.LocY = System.Convert.ToSingle(oldLocY);
			oldPic.NewOrOld = NewOrOld.Old;
			oldPic.SlideID = slideID;
			oldPic.SourceName = GUID;
			oldPic.DiffType = diffType;
			ImageChangedSlideList.Add(oldPic);

			var newPic = new PicLocation();
			newPic.LocX = System.Convert.ToSingle(newLocX);
			newPic.LocY = System.Convert.ToSingle(newLocY);
			newPic.NewOrOld = NewOrOld.New;
			newPic.SlideID = slideID;
			newPic.SourceName = GUID;
			newPic.DiffType = diffType;
			ImageChangedSlideList.Add(newPic);
		}

		/// <summary>
		///     根据传入参数插入图片
		/// </summary>
		/// <param name="diffInfo">图片信息</param>
		/// <param name="slide">要插入图片的slide</param>
		/// <param name="fileName">差分标志的路径</param>
		public static void AddShapeForDiff(PicLocation diffInfo, Slide slide, string fileName)
		{
			var picFullName = PicFlagPath(fileName);
			// Dividing by 12700 turns EMU into points, so 1270000 becomes 100; msoFalse/msoTrue
			// embed the picture in the file rather than linking to it.
			Shape retShape = slide.Shapes.AddPicture(picFullName,
				Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue,
				diffInfo.LocX/12700, diffInfo.LocY/12700, mDiffImgWidth, mDiffImgHeight);
			// This alternative text marks the shape as an inserted diff flag.
			retShape.AlternativeText = "差分フラグ";
		}

		/// <summary>
		///     获取差分标志图片的路径
		/// </summary>
		/// <param name="picName">图片名</param>
		/// <returns>差分标志图片的路径</returns>
		private static string PicFlagPath(string picName)
		{
			return Path.Combine(DiffSignUtil.DiffFlagPath, picName);
		}

	}
}
