/*
 * Draws small numbered marker images and keeps them as PNG files in one folder under the user's
 * application data. CreateDiffFlagPng first makes sure the folder exists. It then asks DrawPng for
 * a 32-pixel transparent square with a black outline and the number pngNo inside, saves it as
 * "slideNo_pngNo.png" and returns the full path. The same slide and number pair overwrites the
 * earlier file. ClearCache removes the whole folder, so later calls start from an empty one.
 */
using System;
using System.IO;
using PPTCompareDLL.Enum;
using PPTCompareDLL.Settings;

namespace PPTCompareDLL.Compare
{
    public class DiffSignUtil
    {
        /// <summary>
        /// Created once and shared by every marker drawn; the brush paints the number text.
        /// </summary>
        private static System.Drawing.Font mFont = new System.Drawing.Font(new System.Drawing.FontFamily("MS Gothic"), 10.5f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        private static System.Drawing.SolidBrush mBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

        /// <summary>
        /// The image is mPngSize pixels square and the outline runs from pixel mPointStart to
        /// mPointEnd, which leaves a one-pixel margin on each side of pixels 0 to 31.
        /// </summary>
        private const int mPngSize    = 32;       
        private const int mPointStart = 1;        
        private const int mPointEnd   = 30;       

        public const string gPng = ".png";

        /// <summary>
        /// Built anew on every read from the application data folder plus fixed subfolders, so
        /// CreateDiffFlagPng and ClearCache always use the same location.
        /// </summary>
        public static string DiffFlagPath
        {
            get
            {
                string diffFlagPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Renleno");
                diffFlagPath = Path.Combine(diffFlagPath, "新旧文書 PowerPoint版");
                diffFlagPath = Path.Combine(diffFlagPath, "DiffFlag");
                return diffFlagPath;
            }
        }

        public static string CreateDiffFlagPng(int slideNo, NewOrOld newOrOld, int pngNo, PPTCompareDLL.Enum.DiffResult diffType, Setting settingData)
        {
            string diffFlagPath = DiffFlagPath;
            // Bitmap.Save does not create missing folders, so the folder is created first;
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(diffFlagPath))
            {
                Directory.CreateDirectory(diffFlagPath);
            }

            // Example: slide 3 with marker number 12 gives "3_12.png".
            string fileName = string.Format("{0}_{1}{2}", slideNo, pngNo, gPng);
            string path = Path.Combine(diffFlagPath, fileName);

            // The using block disposes the bitmap even when Save throws, so only the path of a
            // written file is ever returned.
            using (System.Drawing.Bitmap bmp = DrawPng(slideNo, newOrOld, pngNo, diffType, settingData))
            {
                bmp.Save(path);
            }
            return path;
        }

        private static System.Drawing.Bitmap DrawPng(int slideNo, NewOrOld newOrOld, int pngNo, PPTCompareDLL.Enum.DiffResult diffType, Setting settingData)
        {
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(mPngSize, mPngSize);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
            // Pixels start fully transparent, so only the outline and the number are visible.
            g.Clear(System.Drawing.Color.Transparent);

            System.Drawing.PointF topLeft = new System.Drawing.PointF(mPointStart, mPointStart);
            System.Drawing.PointF topRight = new System.Drawing.PointF(mPointEnd, mPointStart);
            System.Drawing.PointF bottomLeft = new System.Drawing.PointF(mPointStart, mPointEnd);
            System.Drawing.PointF bottomRight = new System.Drawing.PointF(mPointEnd, mPointEnd);

            System.Drawing.PointF textPoint;
            // The x offset moves left as the number gets wider: 7 gives x=10, 12 gives x=7 and 123
            // gives x=3. Four or more characters fall back to x=10.
            switch (pngNo.ToString().Length)
            {
                case 1:
                    textPoint = new System.Drawing.PointF(10, 10);
                    break;
                case 2:
                    textPoint = new System.Drawing.PointF(7, 10);
                    break;
                case 3:
                    textPoint = new System.Drawing.PointF(3, 10);
                    break;
                default:
                    textPoint = new System.Drawing.PointF(10, 10);
                    break;
            }

            // The four lines form a square outline from (1,1) to (30,30).
            g.DrawLine(System.Drawing.Pens.Black, topLeft, topRight);
            g.DrawLine(System.Drawing.Pens.Black, topRight, bottomRight);
            g.DrawLine(System.Drawing.Pens.Black, bottomLeft, bottomRight);
            g.DrawLine(System.Drawing.Pens.Black, topLeft, bottomLeft);
            // pngNo + "" gives the same decimal text whose length chose textPoint above.
            g.DrawString(pngNo + "", mFont, mBrush, textPoint);
            // The Graphics is released here, while the returned bitmap belongs to the caller,
            // which disposes it.
            g.Dispose();

            return bmp;
        }

        /// <summary>
        /// 差分フラグのフォルダを削除する。
        /// </summary>
        public static void ClearCache()
        {
            string diffFlagPath = DiffFlagPath;
            if (Directory.Exists(diffFlagPath))
            {
                // The recursive delete removes the folder together with every PNG in it; if one of
                // the files is still open elsewhere, Directory.Delete throws an IOException.
                Directory.Delete(diffFlagPath, true);
            }
        }
    }
}
