/*
 * Builds a side-by-side comparison deck. The old presentation's slides are appended after the new
 * ones in the compare-table file. The page is widened for a label column, two slide columns and a
 * last column, plus a header row. Each new slide is then paired with an old slide or with none: by
 * position, or, when isSlideChanged is set, by scoring text, image, SmartArt and chart likeness.
 * The constructor measures slide size and both slide counts; CreateCompareTable does the
 * PowerPoint interop work, then MatchingSlides edits the package XML through PPTXmlAccessor's
 * cache and ends with ChangeSlideListOrder. Slide paths 0 to newSlideCounts-1 are the new slides
 * and the ones after them are the old slides; pairs travel as "new,old" strings with -1 for a
 * missing side.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PPTCompareDLL.Package;
using PPTCompareDLL.Properties;
using static PPTCompareDLL.Settings.Setting;
using PPTCompareDLL.Enum;
using PPTCompareDLL.PowerPoint;
using System.IO;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
namespace PPTCompareDLL.Compare
{
    /// <summary>
    /// 该类用于创建比较表
    /// </summary>
    public class CompareTable
    {
        #region 字段
        
        /// <summary>
        /// Height in EMU of the second table row; InitTableSize sets it to the slide height read
        /// from presentation.xml, so each slide cell is exactly one slide tall.
        /// </summary>
        private int raw2Height;
        /// <summary>
        /// Width in EMU of the first slide column, set to the new deck's slide width (sldSz cx);
        /// AdjustCoordinate also adds it as the extra offset that moves a slide into the second
        /// slide column.
        /// </summary>
        private int col2Width;
        /// <summary>
        /// Width of the second slide column; InitTableSize sets it equal to col2Width.
        /// </summary>
        private int col3Width;

        /// <summary>
        /// The package being built: it starts as the new presentation, receives the old slides by
        /// paste, and is edited in place by every later step.
        /// </summary>
        private readonly string compareTablePath;
        /// <summary>
        /// Path of the old presentation; it is copied to a temporary file for a readability check
        /// and opened through PowerPoint to copy its slides.
        /// </summary>
        private string oldFilePath;
        
        // 存储新文档的总页数
        private int newSlideCounts;

        // 存储旧文档的总页数
        private int oldSlideCounts;
        
        /// <summary>
        /// PowerPoint interop wrapper, used only by CreateCompareTable to open, strip comments,
        /// save and close the two decks.
        /// </summary>
        private PPTAccess pptAccess;
        /// <summary>
        /// Supplies IsNewColumnLeft, which decides which slide column holds the new deck, and
        /// MatchRate, the percentage threshold used when pairing slides by similarity.
        /// </summary>
        private DataReader dataReader;
        private string timeLog = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "timeLog.txt");
        /// <summary>
        /// Final list of "new,old" pairs, 1-based, with old numbers counted in the merged deck
        /// (offset by newSlideCounts) and -1 for a missing side; filled by MatchingSlides or
        /// GetMatchingListOnSimilarity and returned by CreateCompareTable.
        /// </summary>
        private List<string> matchingList;
        /// <summary>
        /// 页是否有变化
        /// </summary>
        private bool isSlideChanged;

        #endregion

        #region 静态数据

        /// <summary>
        /// 在比较表中第一行的高度
        /// </summary>
        private readonly int raw1Height = 436976;

        /// <summary>
        /// 在比较表中第一列的宽度
        /// </summary>
        private readonly int col1Width = 1152303;

        /// <summary>
        /// 在比较表中最后一列的宽度
        /// </summary>
        private readonly int col4Width = 1800375;

        /// <summary>
        /// 在OpenXml文件中获取幻灯片页面尺寸信息的Part路径
        /// </summary>
        private readonly string presPartPath = "/ppt/presentation.xml";

        /// <summary>
        /// 在OpenXml文件中图片关系的标识符
        /// </summary>
        private readonly string imageFlag = @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";

        /// <summary>
        /// 在OpenXml文件中oleObject关系的标识符
        /// </summary>
        private readonly string oleFlag = @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/oleObject";

        /// <summary>
        /// 在OpenXml文件中Package关系的标识符
        /// </summary>
        private readonly string packageFlag = @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/package";

        /// <summary>
        /// 在OpenXml文件中视频关系的标识符
        /// </summary>
        private readonly string mediaFlag = @"http://schemas.microsoft.com/office/2007/relationships/media";

        /// <summary>
        /// 在OpenXml文件中音频关系的标识符
        /// </summary>
        private readonly string audioFlag = @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/audio";

        /// <summary>
        /// 在OpenXml文件中命名空间p的标识符
        /// </summary>
        private readonly XNamespace pNs = @"http://schemas.openxmlformats.org/presentationml/2006/main";

        /// <summary>
        /// 在OpenXml文件中命名空间a的标识符
        /// </summary>
        private readonly XNamespace aNs = @"http://schemas.openxmlformats.org/drawingml/2006/main";

        /// <summary>
        /// 在OpenXml文件中关系的命名空间标识符
        /// </summary>
        private readonly XNamespace rNs = @"http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>
        /// Namespace of PowerPoint 2010 extension attributes; MatchingSlides uses it to remap
        /// p14:embed relationship ids when old-slide content moves onto another slide.
        /// </summary>
        private readonly XNamespace p14Ns = @"http://schemas.microsoft.com/office/powerpoint/2010/main";

        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化比较表对象
        /// </summary>
        /// <param name="compareTablePath">比较表的路径</param>
        /// <param name="dataReader">DataReader对象</param>
        public CompareTable(string compareTablePath, string oldFilePath, PPTAccess pptAccess, DataReader dataReader, bool isSlideChanged)
        {
            // All fields must be set before InitTableSize runs, because it reads both file paths.
            this.compareTablePath = compareTablePath;
            this.oldFilePath = oldFilePath;
            this.pptAccess = pptAccess;
            this.dataReader = dataReader;
            this.isSlideChanged = isSlideChanged;
            this.InitTableSize();
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 用于获取比较表的宽度与高度
        /// </summary>
        private void InitTableSize()
        {
            XDocument slideSzXduc = null;
            try
            {
                // presentation.xml holds sldSz; any failure to read it is reported as a protected
                // or broken file, keeping the cause as the inner exception.
                slideSzXduc = PackageUtility.GetXmlDocFromPackage(this.compareTablePath, presPartPath);
            }
            catch (Exception excp)
            {
                throw new CompareException(Resources.ErrorFileProtectedOrBroken, excp);
            }

            XElement pre = slideSzXduc.Root;
            // sldSz carries the slide size in EMU: cx is the width and cy the height.
            XElement sldSz = pre.Element(pNs + "sldSz");
            this.col2Width = int.Parse(sldSz.Attribute("cx").Value);
            int slideHeight = int.Parse(sldSz.Attribute("cy").Value);
                
            // 复制旧文档到比较表所在的目录中
            string newTempPath;
            // Everything before the last backslash is taken as the folder, so compareTablePath
            // must contain one; the temporary copy of the old deck is created next to the compare
            // table.
            string tempFolder = compareTablePath.Remove(compareTablePath.LastIndexOf('\\'));

            newTempPath = Util.GetAnotherNewTemporaryPath(tempFolder, NewOrOld.Old);
            // Setting Normal clears read-only and similar flags on the compare table and, below,
            // on the temporary copy before they are later written or deleted.
            File.SetAttributes(this.compareTablePath, FileAttributes.Normal);
            File.Copy(this.oldFilePath, newTempPath, true);
            File.SetAttributes(newTempPath, FileAttributes.Normal);
            try
            {
                // The old deck is only read here to prove its package opens; its own slide size is
                // not used, so both slide columns take the new deck's size.
                PackageUtility.GetXmlDocFromPackage(newTempPath, presPartPath);
            }
            catch (Exception)
            {
                // The temporary copy is deleted before each throw after it was created and again
                // at the normal end of the method.
                File.Delete(newTempPath);
                throw new CompareException(Resources.ErrorFileProtectedOrBroken);
            }
            // Both slide columns are as wide as the new slide and the slide row is as tall as it,
            // e.g. 9144000 by 6858000 EMU for a 10 by 7.5 inch slide.
            this.col3Width = this.col2Width;
            this.raw2Height = slideHeight;
            List<string> newSlidePaths = Util.GetAllSlidesPath(this.compareTablePath);
            // These counts are taken before any old slide is pasted in, so newSlideCounts is the
            // new deck's own slide count and later marks where the old slides begin in the merged
            // deck.
            this.newSlideCounts = newSlidePaths.Count;
            List<string> oldSlidePaths = Util.GetAllSlidesPath(newTempPath);
            // A deck without slides cannot be compared, so either count being zero aborts
            // construction.
            if (this.newSlideCounts == 0 || oldSlidePaths.Count == 0)
            {
                File.Delete(newTempPath);
                throw new CompareException(Resources.ErrorNoSlideInPresentation);
            }

            this.oldSlideCounts = oldSlidePaths.Count;
            File.Delete(newTempPath);
        }

        /// <summary>
        /// Holds what ChangePaperSize must put back on one shape after the page size changes: its
        /// bounds, its aspect-ratio lock, and either its rotation or, for tables, every cell's text
        /// margins.
        /// </summary>
        class ShapeData
        {
            #region 私有字段

            /// <summary>
            /// 形状所属的Presentation对象
            /// </summary>
            Presentation pre_;

            /// <summary>
            /// 形状的位置和大小信息
            /// </summary>
            RectangleF rect_;

            /// <summary>
            /// 形状旋转的角度
            /// </summary>
            float angle_;

            /// <summary>
            /// 表格中Cell的边距信息
            /// </summary>
            List<RectangleF> lstMargin_;

            /// <summary>
            /// 该形状是否锁定了宽高比
            /// </summary>
            MsoTriState lockAspect;

            #endregion

            #region 构造方法

            /// <summary>
            /// 初始化ShapeData
            /// </summary>
            /// <param name="pre">形状所属的PPT对象</param>
            public ShapeData(Presentation pre)
            {
                pre_ = pre;
            }

            #endregion

            #region 公开方法

            /// <summary>
            /// 用于存储形状的数据
            /// </summary>
            /// <param name="shape">保存数据的形状</param>
            public void StoreData(Shape shape)
            {
                // 保存形状的位置和大小信息
                rect_ = new RectangleF(shape.Left, shape.Top, shape.Width, shape.Height);
                // The lock is saved so RestoreData can unlock the shape while resizing and then
                // reapply the original setting.
                lockAspect = shape.LockAspectRatio;

                // 对表格类型的形状进行特殊处理
                if (shape.Type != MsoShapeType.msoTable)
                {
                    // 保存形状的旋转角度
                    angle_ = shape.Rotation;
                    // Rotation is cleared while the page is resized and put back by RestoreData
                    // after size and position are restored; tables skip this and save margins
                    // instead.
                    if (angle_ != 0.0f)
                        shape.Rotation = 0.0f;
                    // Non-table shapes return here, so lstMargin_ is only filled for tables.
                    return;
                }
                // 获取表格对象
                Table tbl = shape.Table;
                // 如果表格对象为空
                if (tbl == null)
                {
                    // A table shape without a Table object leaves lstMargin_ null; RestoreData
                    // stops at the same check before reading margins.
                    return;
                }

                // 如果表格对象不为空
                lstMargin_ = new List<RectangleF>();

                // 遍历行
                foreach (Row row in tbl.Rows)
                {
                    // 遍历列
                    foreach (Cell cell in row.Cells)
                    {
                        //保存每个单元格的边距信息
                        RectangleF marginRec = new RectangleF(cell.Shape.TextFrame.MarginLeft,
                            cell.Shape.TextFrame.MarginTop,
                            cell.Shape.TextFrame.MarginRight,
                            cell.Shape.TextFrame.MarginBottom);
                        // Margins are stored row by row, cell by cell, packed into a RectangleF as
                        // Left, Top, Right, Bottom, with Right in Width and Bottom in Height;
                        // RestoreData reads them back in the same order.
                        lstMargin_.Add(marginRec);
                    }
                }
            }

            /// <summary>
            /// 用于恢复形状的数据
            /// </summary>
            /// <param name="shape">需要恢复数据的形状对象</param>
            public void RestoreData(Shape shape)
            {
                // Unlocking first lets Width and Height be set independently; with the lock on,
                // setting one could change the other.
                shape.LockAspectRatio = MsoTriState.msoFalse;
                // Any failure while setting size or position is swallowed, so the shape keeps
                // whatever values were applied before the failure and restoring carries on with
                // the lock, rotation and margins.
                try
                {
                    // 恢复形状的大小信息
                    shape.Width = rect_.Width;
                    shape.Height = rect_.Height;

                    // 恢复形状的位置信息
                    shape.Left = rect_.Left;
                    shape.Top = rect_.Top;
                }
                catch (Exception e)
                {
                }
                // The original lock state is put back even when the resize above failed.
                shape.LockAspectRatio = lockAspect;

                // 对表格类型的形状进行特殊处理
                if (shape.Type != MsoShapeType.msoTable)
                {
                    // 恢复形状的旋转角度
                    if (angle_ != 0.0f)
                        shape.Rotation = angle_;
                    return;
                }

                // 获取表格对象
                Table tbl = shape.Table;
                // 如果表格对象为空
                if (tbl == null)
                {
                    return;
                }

                // 如果表格对象不为空

                //恢复每个Cell的边距信息
                int i = 0;
                // The index i walks lstMargin_ in the same row and cell order StoreData used, so
                // the table must still have the same cells as when it was stored.
                foreach (Row row in tbl.Rows)
                {
                    // 遍历列
                    foreach (Cell cell in row.Cells)
                    {
                        // 恢复形状单元格的边距信息
                        cell.Shape.TextFrame.MarginLeft = lstMargin_[i].Left;
                        cell.Shape.TextFrame.MarginTop = lstMargin_[i].Top;
                        cell.Shape.TextFrame.MarginRight = lstMargin_[i].Width;
                        cell.Shape.TextFrame.MarginBottom = lstMargin_[i].Height;
                        i++;
                    }
                }
            }

            #endregion
        }
        
        /// <summary>
        /// 控制生成的PPTX文件的页面尺寸
        /// </summary>
        /// <param name="pre">需要更改页面尺寸的PPTX文件对象</param>
        /// <param name="width">PPTX的页面宽度</param>
        /// <param name="height">PPTX的页面高度</param>
        private void ChangePaperSize(Presentation pre , float width , float height)
        {
            // Outer key is the slide's SlideIndex, inner key the shape Id; every shape of the deck
            // is recorded before the page size changes.
            Dictionary<int, Dictionary<int, ShapeData>> dictInit = new Dictionary<int, Dictionary<int, ShapeData>>();
            
            // 保存各个页的形状原始大小、位置信息
            foreach (Slide sd in pre.Slides)
            {
                Dictionary<int, ShapeData> slideInit = new Dictionary<int, ShapeData>();
                 foreach (Shape shp in sd.Shapes)
                 {
                    ShapeData shapeData = new ShapeData(pre);
                    shapeData.StoreData(shp);
                    // Dictionary.Add throws if two shapes on one slide report the same Id.
                    slideInit.Add(shp.Id, shapeData);
                 }
                 // The same SlideIndex keys are used after resizing to find each slide's saved
                 // shapes.
                 dictInit.Add(sd.SlideIndex , slideInit);
            }

            // Page size is set in points; PowerPoint may scale and move shapes when it changes,
            // which is why every shape was saved first and is restored below.
            pre.PageSetup.SlideWidth = width;
            pre.PageSetup.SlideHeight = height;

            // 修复形状大小与位置信息
            foreach (Slide sd in pre.Slides)
            {
                // Lookups by SlideIndex and shape Id require that no slide or shape was added or
                // removed between the save and the restore; a missing key throws.
                Dictionary<int, ShapeData> currentSlideInit = dictInit[sd.SlideIndex];

                foreach (Shape shp in sd.Shapes)
                {
                    currentSlideInit[shp.Id].RestoreData(shp);
                }
            }
        }

        /// <summary>
        /// 用于不涉及页数变化的情况下建立比较表
        /// </summary>
        public List<string> CreateCompareTable()
        {
            // 合并比较表
            Presentation oldPre = pptAccess.Open(this.oldFilePath);
            // Both decks stay open until the slides are copied and the new one saved; oldPre is
            // opened from oldFilePath itself, not from the temporary copy made by InitTableSize.
            Presentation newPre = pptAccess.Open(this.compareTablePath);

            // Comments are stripped from the old deck before its slides are copied, so none are
            // carried into the compare table.
            pptAccess.DeleteAllComents(oldPre);

            // Range with Missing selects every slide of the old deck.
            SlideRange slideRng = oldPre.Slides.Range(System.Type.Missing);
            Slides newSlides = newPre.Slides;

            slideRng.Copy();
            // The old slides are pasted after the new ones; everything later relies on this order,
            // treating slide paths from newSlideCounts onward as old slides.
            newSlides.Paste(-1);

            // The empty NewOldCompare custom XML part marks the deck as a compare table; after
            // saving it is found again below and filled with the table dimensions.
            newPre.CustomXMLParts.Add("<NewOldCompare/>", System.Type.Missing);

            // 重设页面尺寸（每磅12700 EMU）
            float width = (col1Width + col2Width + col3Width + col4Width) / 12700;
            // Both sums are int, so the division truncates before the float conversion: with a
            // 9144000 by 6858000 slide the width is 21240678 / 12700 = 1672 points and this height
            // is 7294976 / 12700 = 574 points.
            float height = (raw1Height + raw2Height) / 12700;

            // The page is enlarged to the whole table while ChangePaperSize keeps every shape at
            // its original position and size.
            this.ChangePaperSize(newPre, width, height);
            string newTempPath = newPre.FullName;
            // Saving and closing both decks releases the file before its package is opened
            // directly as XML below.
            newPre.Save();
            pptAccess.Close(ref oldPre);
            pptAccess.Close(ref newPre);
            // Custom XML parts are probed as /customXml/item1.xml, item2.xml and so on until one
            // has a NewOldCompare root; the loop's increment clause resets xmlDoc, so a part with
            // another root does not end the loop, and i keeps the number of the matching part.
            int i = 0;
            XDocument xmlDoc = null;
            for (; xmlDoc == null; xmlDoc = null)
            {
                i++;
                xmlDoc = PackageUtility.GetXmlDocFromPackage(this.compareTablePath, string.Format(@"/customXml/item{0}.xml",i));
                if (xmlDoc != null)
                {
                    if (xmlDoc.Root.Name.LocalName == "NewOldCompare")
                    {
                        break;
                    }
                }
            }

            // xmlDoc is the marker part found by the loop.
            XElement xmlRoot = xmlDoc.Root;

            // Stores the table dimensions in EMU in the marker part; the last column's width goes
            // under the element name colWidth5.
            xmlRoot.Add(new XElement("rawHeight1", this.raw1Height),
                new XElement("rawHeight2", this.raw2Height),
                new XElement("colWidth1", this.col1Width),
                new XElement("colWidth2", this.col2Width),
                new XElement("colWidth3", this.col3Width),
                new XElement("colWidth5", this.col4Width));

            // Written back to the same item number the marker was found at.
            PackageUtility.WriteXmlToPackage(xmlDoc, this.compareTablePath, string.Format(@"/customXml/item{0}.xml", i));
            
            // Pairing and merging run on the saved package; MatchingSlides sets matchingList,
            // which is then returned.
            MatchingSlides();
            return matchingList;
        }

        /// <summary>
        /// Gives each p:sp on each slide of the compare table an explicit a:xfrm: when a shape's
        /// spPr has none, the position is copied from the matching placeholder of its slide layout,
        /// or from the slide master when the layout has no shapes, no match, or a match without
        /// position. Placeholders are matched by type, and by idx where the type did not match.
        /// Each slide is written back to the cache once its shapes are handled.
        /// </summary>
        private void InitializeBlankBoxCoordinate()
        {
            List<string> newSlidePathList = Util.GetAllSlidesPath(compareTablePath);

            // 初始化Slide的Shapes的位置和大小信息
            foreach (string slidePath in newSlidePathList)
            {
                // Descendants finds p:sp at any depth, including shapes inside groups.
                XDocument newSlideXduc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, slidePath);

                // 遍历普通文本框
                IEnumerable<XElement> selTexbox = newSlideXduc.Descendants(pNs + "sp");
                if (selTexbox.Count() != 0)
                {
                    foreach (XElement cTexbox in selTexbox)
                    {
                        // 储存文本框和形状的位置和大小信息

                        XElement textBoxChildrenElement = cTexbox.Element(pNs + "spPr");
                        // A missing spPr is created and added as the first child of the shape so
                        // there is somewhere to put the copied position.
                        if (textBoxChildrenElement == null)
                        {
                            textBoxChildrenElement = new XElement(pNs + "spPr");
                            cTexbox.AddFirst(textBoxChildrenElement);
                        }
                        // 获取不到xfrm子节点时，需要根据占位符查询布局和母版的信息
                        if (textBoxChildrenElement.Element(aNs + "xfrm") == null)
                        {
                            // Without an xfrm, all existing spPr content is removed before the
                            // inherited content is appended below.
                            if (textBoxChildrenElement.Elements().Count() != 0)
                            {
                                // 删除无用元素
                                textBoxChildrenElement.RemoveAll();
                            }

                            // 获取文本框里的占位符信息
                            XElement pElement = Util.SelectElementByPath(cTexbox, "./p:nvSpPr/p:nvPr/p:ph");

                            // A shape with neither xfrm nor placeholder makes the method return at
                            // once; the remaining shapes and slides are not processed and the
                            // current slide is not written back.
                            if (pElement == null)
                            {
                                return;
                            }

                            // Missing type or idx become empty strings; a layout or master
                            // placeholder lacking the attribute is never matched on it, because
                            // each check below needs the attribute to be present.
                            string pElementType = pElement.Attribute("type") == null ? "" : pElement.Attribute("type").Value;
                            string pElementIndex = pElement.Attribute("idx") == null ? "" : pElement.Attribute("idx").Value;

                            // 获取Slide里关系Relationship信息
                            string newSlideRelPath = string.Format("/ppt/slides/_rels/{0}.rels", Path.GetFileName(slidePath));
                            // A slide's relationships part sits under /ppt/slides/_rels, named
                            // after the slide file plus .rels.
                            XDocument newSlideRelXdoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, newSlideRelPath);

                            // 获取关系里的布局的路径
                            string type = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideLayout";

                            string layoutPath = "";

                            IEnumerable<XElement> newSlideRelRoot = newSlideRelXdoc.Root.Elements();
                            foreach (XElement xElement in newSlideRelRoot)
                            {
                                if (xElement.Attribute("Type").Value == type)
                                {
                                    // The relative target becomes a package path by dropping ../
                                    // and prefixing /ppt/, e.g. ../slideLayouts/slideLayout2.xml
                                    // becomes /ppt/slideLayouts/slideLayout2.xml.
                                    layoutPath = Path.Combine("/ppt/", xElement.Attribute("Target").Value.Replace("../", ""));
                                    break;
                                }
                            }

                            // No layout relationship also returns from the whole method, leaving
                            // this slide unwritten.
                            if (layoutPath.Length == 0)
                            {
                                return;
                            }

                            XDocument newSlideLayoutXdoc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, layoutPath);

                            // Layout placeholders are searched among all p:sp of the layout, at
                            // any depth.
                            IEnumerable<XElement> newLayoutTexBoxRoot = newSlideLayoutXdoc.Root.Descendants(pNs + "sp");

                            // A layout without any p:sp cannot supply a position, so the
                            // placeholder is looked up in the slide master by type alone.
                            if (newLayoutTexBoxRoot.Count() == 0)
                            {
                                // 如果布局文件里为空，那么查找母版文件的占位符
                                string layoutRelPath = string.Format("/ppt/slideLayouts/_rels/{0}.rels", Path.GetFileName(layoutPath));
                                // Layout relationships live under /ppt/slideLayouts/_rels; the
                                // master is found through the slideMaster relationship there.
                                XDocument layoutRelXdoc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, layoutRelPath);
                                string slideMasterPath = "";

                                IEnumerable<XElement> layoutRelRoot = layoutRelXdoc.Root.Elements();
                                foreach (XElement xElement in layoutRelRoot)
                                {
                                    string type2 = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideMaster";
                                    if (xElement.Attribute("Type").Value == type2)
                                    {
                                        slideMasterPath = "/ppt/" + xElement.Attribute("Target").Value.Replace("../", "");
                                        break;
                                    }
                                }

                                if (slideMasterPath.Length == 0)
                                {
                                    return;
                                }

                                XDocument slideMasterXdoc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, slideMasterPath);

                                IEnumerable<XElement> sldMasTexBoxRoot = slideMasterXdoc.Root.Descendants(pNs + "sp");

                                // In this branch a master placeholder must match by type; idx is
                                // not considered.
                                foreach (XElement sldMasTexBox in sldMasTexBoxRoot)
                                {
                                    // 判定占位符是否相同
                                    XElement slideMasterElement = Util.SelectElementByPath(sldMasTexBox, "./p:nvSpPr/p:nvPr/p:ph");

                                    // 找到和Slide占位符相等的母版形状
                                    if (slideMasterElement != null)
                                    {
                                        if (slideMasterElement.Attribute("type") != null)
                                        {
                                            if (slideMasterElement.Attribute("type").Value == pElementType)
                                            {
                                                // 获取形状位置和大小信息
                                                foreach (XNode childNode in sldMasTexBox.Element(pNs + "spPr").Nodes())
                                                {
                                                    // Only the first child of the master's spPr is
                                                    // considered: it is copied if it is an a:xfrm,
                                                    // otherwise nothing is taken, and either way the
                                                    // loop stops after that one node.
                                                    if (((XElement)childNode).Name.LocalName != "xfrm")
                                                    {
                                                        break;
                                                    }
                                                    // The node already belongs to the master document,
                                                    // so Add attaches a copy and the master itself stays
                                                    // unchanged.
                                                    textBoxChildrenElement.Add(childNode);
                                                    break;
                                                }

                                                break;
                                            }
                                        }
                                    }
                                }
                                // Moves on to the next shape of the slide; the layout matching
                                // below is skipped.
                                continue;
                            }

                            // Set when any layout placeholder matches by type or idx; if none
                            // does, the master is searched at the end.
                            bool isFindRelationOfSlideAndLayout = false;
                            foreach (XElement sldLayTexBox in newLayoutTexBoxRoot)
                            {
                                // 判定占位符是否相同

                                XElement slideLayoutElement = Util.SelectElementByPath(sldLayTexBox, "./p:nvSpPr/p:nvPr/p:ph");
                                if (slideLayoutElement != null)
                                {
                                    XAttribute typeAttri = slideLayoutElement.Attribute("type");
                                    XAttribute idxAttri = slideLayoutElement.Attribute("idx");
                                    // 找到和Slide占位符相等的布局形状

                                    if (typeAttri != null && typeAttri.Value == pElementType)
                                    {
                                        isFindRelationOfSlideAndLayout = true;
                                        // 获取形状位置和大小信息
                                        XElement layoutSpPr = sldLayTexBox.Element(pNs + "spPr");

                                        // When the layout shape has an xfrm anywhere in its spPr,
                                        // all of its spPr children are copied (as clones, since
                                        // they have a parent) and the layout search ends.
                                        if (layoutSpPr.HasElements && layoutSpPr.Descendants(aNs + "xfrm").Count() != 0)
                                        {
                                            foreach (XNode childNode in layoutSpPr.Nodes())
                                            {
                                                textBoxChildrenElement.Add(childNode);
                                            }

                                            break;
                                        }

                                        // 假如形状的大小与位置不存在，则在母版中获取
                                        // 获取布局里关系Relationship信息
                                        string layRelPath = string.Format("/ppt/slideLayouts/_rels/{0}.rels", Path.GetFileName(layoutPath));
                                        // The layout shape matched but carries no position, so the
                                        // master placeholder of the same type supplies only its
                                        // leading xfrm, as in the branch above.
                                        XDocument layRelXdoc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, layRelPath);

                                        string slideMasterPath = "";
                                        IEnumerable<XElement> newSlideRel1Root = layRelXdoc.Root.Elements();
                                        foreach (XElement xElement in newSlideRel1Root)
                                        {
                                            string slideMasterFlag = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideMaster";
                                            if (xElement.Attribute("Type").Value == slideMasterFlag)
                                            {
                                                slideMasterPath = "/ppt/" + xElement.Attribute("Target").Value.Replace("../", "");
                                                break;
                                            }
                                        }

                                        if (slideMasterPath.Length == 0)
                                        {
                                            return;
                                        }

                                        XDocument slideMasterXdoc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, slideMasterPath);

                                        IEnumerable<XElement> sldMasTexBoxRoot = slideMasterXdoc.Root.Descendants(pNs + "sp");

                                        foreach (XElement sldMasTexBox in sldMasTexBoxRoot)
                                        {
                                            // 判定占位符是否相同
                                            XElement slideMasterElement = Util.SelectElementByPath(sldMasTexBox, "./p:nvSpPr/p:nvPr/p:ph");

                                            // 找到和Slide占位符相等的母版形状
                                            if (slideMasterElement != null)
                                            {
                                                XAttribute typeAttriMaster = slideMasterElement.Attribute("type");
                                                if (typeAttriMaster != null && typeAttriMaster.Value == pElementType)
                                                {
                                                    XElement sldMasForVariable = sldMasTexBox.Element(pNs + "spPr");
                                                    // 获取形状位置和大小信息
                                                    foreach (XNode childNode in sldMasForVariable.Nodes())
                                                    {
                                                        if (((XElement)childNode).Name.LocalName != "xfrm")
                                                        {
                                                            break;
                                                        }
                                                        textBoxChildrenElement.Add(childNode);
                                                        break;
                                                    }
                                                    break;
                                                }
                                            }
                                        }

                                        // Continue goes on to the next layout shape rather than
                                        // ending the search, so a later layout shape matching by
                                        // type or idx can append more content.
                                        continue;
                                    }

                                    // Reached only when the type did not match, because a type
                                    // match ends in break or continue above; idx matching follows
                                    // the same layout-then-master steps, using idx for the master
                                    // lookup.
                                    if (idxAttri != null && idxAttri.Value == pElementIndex)
                                    {
                                        isFindRelationOfSlideAndLayout = true;
                                        // 获取形状位置和大小信息
                                        XElement slideLayForVariable = sldLayTexBox.Element(pNs + "spPr");

                                        if (slideLayForVariable.HasElements && slideLayForVariable.Descendants(aNs + "xfrm").Count() != 0)
                                        {
                                            foreach (XNode childNode in slideLayForVariable.Nodes())
                                            {
                                                textBoxChildrenElement.Add(childNode);
                                            }

                                            break;
                                        }

                                        // 假如形状的大小与位置不存在，则在母版中获取
                                        // 获取布局里关系Relationship信息
                                        string layRelPath = string.Format("/ppt/slideLayouts/_rels/{0}.rels", Path.GetFileName(layoutPath));
                                        XDocument layRelXdoc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, layRelPath);

                                        string slideMasterPath = "";
                                        IEnumerable<XElement> newSlideRel1Root = layRelXdoc.Root.Elements();
                                        foreach (XElement xElement in newSlideRel1Root)
                                        {
                                            string slideMasterFlag = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideMaster";
                                            if (xElement.Attribute("Type").Value == slideMasterFlag)
                                            {
                                                slideMasterPath = "/ppt/" + xElement.Attribute("Target").Value.Replace("../", "");
                                                break;
                                            }
                                        }

                                        if (slideMasterPath.Length == 0)
                                        {
                                            return;
                                        }

                                        XDocument slideMasterXdoc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, slideMasterPath);

                                        IEnumerable<XElement> sldMasTexBoxRoot = slideMasterXdoc.Root.Descendants(pNs + "sp");

                                        foreach (XElement sldMasTexBox in sldMasTexBoxRoot)
                                        {
                                            // 判定占位符是否相同
                                            XElement slideMasterElement = Util.SelectElementByPath(sldMasTexBox, "./p:nvSpPr/p:nvPr/p:ph");

                                            // 找到和Slide占位符相等的母版形状
                                            if (slideMasterElement != null)
                                            {
                                                XAttribute idxAttriMaster = slideMasterElement.Attribute("idx");
                                                if (idxAttriMaster != null && idxAttriMaster.Value == pElementIndex)
                                                {
                                                    // 获取形状位置和大小信息
                                                    XElement sldMasForVariable = sldMasTexBox.Element(pNs + "spPr");
                                                    foreach (XNode childNode in sldMasForVariable.Nodes())
                                                    {
                                                        if (((XElement)childNode).Name.LocalName != "xfrm")
                                                        {
                                                            break;
                                                        }
                                                        textBoxChildrenElement.Add(childNode);
                                                        break;
                                                    }
                                                    // After this master copy the layout loop keeps
                                                    // going, since nothing breaks out of it here.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // 布局中没有找到占位符所对应的形状，则到母版里查找
                            if (isFindRelationOfSlideAndLayout == false)
                            {
                                // Fallback when no layout placeholder matched: the first master
                                // placeholder matching either type or idx supplies its leading
                                // xfrm.
                                string layRelPath = string.Format("/ppt/slideLayouts/_rels/{0}.rels", Path.GetFileName(layoutPath));
                                XDocument layRelXdoc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, layRelPath);
                                string slideMasterPath = "";

                                IEnumerable<XElement> layoutRelRoot = layRelXdoc.Root.Elements();
                                foreach (XElement xElement in layoutRelRoot)
                                {
                                    string type2 = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideMaster";
                                    if (xElement.Attribute("Type").Value == type2)
                                    {
                                        slideMasterPath = "/ppt/" + xElement.Attribute("Target").Value.Replace("../", "");
                                        break;
                                    }
                                }

                                if (slideMasterPath.Length == 0)
                                {
                                    return;
                                }

                                XDocument slideMasterXdoc = PPTXmlAccessor.GetXDocumentFromCache(compareTablePath, slideMasterPath);

                                IEnumerable<XElement> sldMasTexBoxRoot = slideMasterXdoc.Root.Descendants(pNs + "sp");

                                foreach (XElement sldMasTexBox in sldMasTexBoxRoot)
                                {
                                    // 判定占位符是否相同
                                    XElement slideMasterElement = Util.SelectElementByPath(sldMasTexBox, "./p:nvSpPr/p:nvPr/p:ph");

                                    // 找到和Slide占位符相等的母版形状
                                    if (slideMasterElement != null)
                                    {
                                        XAttribute typeAttriMaster = slideMasterElement.Attribute("type");
                                        XAttribute idxAttriMaster = slideMasterElement.Attribute("idx");

                                        // && binds tighter than ||, so this reads as (type
                                        // matches) or (idx matches).
                                        if (typeAttriMaster != null && typeAttriMaster.Value == pElementType || idxAttriMaster != null && idxAttriMaster.Value == pElementIndex)
                                        {
                                            XElement sldMasForVariable = sldMasTexBox.Element(pNs + "spPr");
                                            // 获取形状位置和大小信息
                                            foreach (XNode childNode in sldMasForVariable.Nodes())
                                            {
                                                if (((XElement)childNode).Name.LocalName != "xfrm")
                                                {
                                                    break;
                                                }
                                                textBoxChildrenElement.Add(childNode);
                                                break;
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Written once per slide after all its shapes are handled; slides without any
                    // p:sp are not rewritten.
                    PPTXmlAccessor.WriteXDocumentToCache(newSlideXduc, compareTablePath, slidePath);
                }
            }
        }

        /// <summary>
        /// Snapshots the offset and size of each top-level shape of a slide as "x,y,cx,cy" strings,
        /// grouped by kind in document order: text for p:sp, picture-1 for p:grpSp, picture-2 for
        /// p:pic, shape for p:sp directly inside a group, line for p:cxnSp, and both smartArt and
        /// table for every p:graphicFrame. Shapes lacking a:off or a:ext are skipped, and a kind
        /// with no entries has no key. SetBoxCoordinateAndSizeOfSlide reads the lists back in the
        /// same order.
        /// </summary>
        private Dictionary<string, List<string>> GetBoxCoordinateAndSizeOfSlide(XDocument slideDoc)
        {
            Dictionary<string, List<string>> boxSize = new Dictionary<string, List<string>>();
            List<string> lstBoxSize;
            // 获取普通文本框的XML数据

            // 遍历普通文本框
            string pathText = "./p:cSld/p:spTree/p:sp";
            IEnumerable<XElement> selText = Util.SelectElementsByPath(slideDoc.Root, pathText);
            if (selText.Count() != 0)
            {
                foreach (XElement shapeElement in selText)
                {
                    // 储存文本框和形状的位置和大小信息
                    XElement offElement = Util.SelectElementByPath(shapeElement, "./p:spPr/a:xfrm/a:off");
                    XElement extElement = Util.SelectElementByPath(shapeElement, "./p:spPr/a:xfrm/a:ext");

                    // Only shapes carrying both off and ext are recorded; the restore loop counts
                    // the same way, which keeps the j-th string paired with the j-th eligible
                    // shape.
                    if (offElement != null && extElement != null)
                    {
                        var strCoordinateSize = new StringBuilder(64);

                        strCoordinateSize.Append(offElement.Attribute("x").Value)
                            .Append(',')
                            .Append(offElement.Attribute("y").Value).Append(',')
                            .Append(extElement.Attribute("cx").Value)
                            .Append(',')
                            .Append(extElement.Attribute("cy").Value);

                        // TryGetValue appends to an existing list or starts a new one, so a key
                        // exists only once a shape of that kind was recorded.
                        if (boxSize.TryGetValue("text", out lstBoxSize))
                        {
                            lstBoxSize.Add(strCoordinateSize.ToString());
                        }
                        else
                        {
                            boxSize["text"] = new List<string>() { strCoordinateSize.ToString() };
                        }
                    }
                }
            }

            // 遍历普通组合形状图片
            pathText = "./p:cSld/p:spTree/p:grpSp";
            selText = Util.SelectElementsByPath(slideDoc.Root, pathText);
            if (selText.Count() != 0)
            {
                foreach (XElement shapeElement in selText)
                {
                    // 储存文本框和形状的位置和大小信息
                    XElement offElement = Util.SelectElementByPath(shapeElement, "./p:grpSpPr/a:xfrm/a:off");
                    XElement extElement = Util.SelectElementByPath(shapeElement, "./p:grpSpPr/a:xfrm/a:ext");

                    if (offElement != null && extElement != null)
                    {
                        var strCoordinateSize = new StringBuilder(64);

                        strCoordinateSize.Append(offElement.Attribute("x").Value)
                            .Append(',')
                            .Append(offElement.Attribute("y").Value).Append(',')
                            .Append(extElement.Attribute("cx").Value)
                            .Append(',')
                            .Append(extElement.Attribute("cy").Value);

                        if (boxSize.TryGetValue("picture-1", out lstBoxSize))
                        {
                            lstBoxSize.Add(strCoordinateSize.ToString());
                        }
                        else
                        {
                            boxSize["picture-1"] = new List<string>() { strCoordinateSize.ToString() };
                        }
                    }
                }
            }

            // 遍历图片
            pathText = "./p:cSld/p:spTree/p:pic";
            selText = Util.SelectElementsByPath(slideDoc.Root, pathText);
            if (selText.Count() != 0)
            {
                foreach (XElement shapeElement in selText)
                {
                    // 储存图片和形状的位置和大小信息
                    XElement offElement = Util.SelectElementByPath(shapeElement, "./p:spPr/a:xfrm/a:off");
                    XElement extElement = Util.SelectElementByPath(shapeElement, "./p:spPr/a:xfrm/a:ext");

                    if (offElement != null && extElement != null)
                    {
                        var strCoordinateSize = new StringBuilder(64);
                        strCoordinateSize.Append(offElement.Attribute("x").Value).Append(',')
                            .Append(offElement.Attribute("y").Value).Append(',')
                            .Append(extElement.Attribute("cx").Value)
                            .Append(',')
                            .Append(extElement.Attribute("cy").Value);

                        if (boxSize.TryGetValue("picture-2", out lstBoxSize))
                        {
                            lstBoxSize.Add(strCoordinateSize.ToString());
                        }
                        else
                        {
                            boxSize["picture-2"] = new List<string>() { strCoordinateSize.ToString() };
                        }
                    }
                }
            }

            // 遍历组合形状
            pathText = "./p:cSld/p:spTree/p:grpSp/p:sp";
            // p:sp directly under a top-level group are recorded here under shape; the text pass
            // above only covers direct spTree children, so they are not counted twice.
            selText = Util.SelectElementsByPath(slideDoc.Root, pathText);
            if (selText.Count() != 0)
            {
                foreach (XElement shapeElement in selText)
                {
                    // 储存组合形状和形状的位置和大小信息
                    XElement offElement = Util.SelectElementByPath(shapeElement, "./p:spPr/a:xfrm/a:off");
                    XElement extElement = Util.SelectElementByPath(shapeElement, "./p:spPr/a:xfrm/a:ext");

                    if (offElement != null && extElement != null)
                    {
                        var strCoordinateSize = new StringBuilder(64);
                        strCoordinateSize.Append(offElement.Attribute("x").Value)
                            .Append(',')
                            .Append(offElement.Attribute("y").Value)
                            .Append(',')
                            .Append(extElement.Attribute("cx").Value)
                            .Append(',').Append(extElement.Attribute("cy").Value);

                        if (boxSize.TryGetValue("shape", out lstBoxSize))
                        {
                            lstBoxSize.Add(strCoordinateSize.ToString());
                        }
                        else
                        {
                            boxSize["shape"] = new List<string>() { strCoordinateSize.ToString() };
                        }
                    }
                }
            }
            // 接着遍历SmartArt默认结点
            pathText = "./p:cSld/p:spTree/p:graphicFrame";
            // Every graphicFrame is recorded here and again in the table pass below, whatever it
            // holds.
            selText = Util.SelectElementsByPath(slideDoc.Root, pathText);
            if (selText.Count() != 0)
            {
                foreach (XElement shapeElement in selText)
                {
                    var xfrmOff = Util.SelectElementByPath(shapeElement, "./p:xfrm/a:off");
                    var xfrmExt = Util.SelectElementByPath(shapeElement, "./p:xfrm/a:ext");
                    if (xfrmOff != null && xfrmExt != null)
                    {
                        var strCooridateSize = new StringBuilder(64);
                        strCooridateSize.Append(xfrmOff.Attribute("x").Value)
                            .Append(',').Append(xfrmOff.Attribute("y").Value)
                            .Append(',')
                            .Append(xfrmExt.Attribute("cx").Value)
                            .Append(',')
                            .Append(xfrmExt.Attribute("cy").Value);
                        if (boxSize.TryGetValue("smartArt", out lstBoxSize))
                        {
                            lstBoxSize.Add(strCooridateSize.ToString());
                        }
                        else
                        {
                            boxSize["smartArt"] = new List<string>() { strCooridateSize.ToString() };
                        }
                    }
                }
            }
            // 接着遍历表格默认结点
            pathText = "./p:cSld/p:spTree/p:graphicFrame";
            selText = Util.SelectElementsByPath(slideDoc.Root, pathText);
            if (selText.Count() != 0)
            {
                foreach (XElement shapeElement in selText)
                {
                    // 储存表格的位置、列宽和行高信息
                    var xfrmOff = Util.SelectElementByPath(shapeElement, "./p:xfrm/a:off");
                    var xfrmExt = Util.SelectElementByPath(shapeElement, "./p:xfrm/a:ext");
                    // Column widths come from tblGrid and row heights from each a:tr; both lists
                    // are empty for a graphicFrame that is not a table.
                    var tblGridCol = Util.SelectElementsByPath(shapeElement, "./a:graphic/a:graphicData/a:tbl/a:tblGrid/a:gridCol");
                    var tabr = Util.SelectElementsByPath(shapeElement, "./a:graphic/a:graphicData/a:tbl/a:tr");
                    if (xfrmOff != null && xfrmExt != null)
                    {
                        // Each list ends with a trailing '|', e.g. two columns 3000000 and 2000000
                        // give "3000000|2000000|".
                        StringBuilder widthList = new StringBuilder(256), heightList = new StringBuilder(256);
                        foreach (XElement colNode in tblGridCol)
                        {
                            widthList.Append(colNode.Attribute("w").Value).Append('|');
                        }
                        foreach (XElement trNode in tabr)
                        {
                            heightList.Append(trNode.Attribute("h").Value).Append('|');
                        }
                        var strCoordinateSize = new StringBuilder(64);
                        // Table entries hold x, y, the width list and the height list instead of
                        // cx and cy, e.g. "457200,1600200,3000000|2000000|,370840|".
                        strCoordinateSize.Append(xfrmOff.Attribute("x").Value)
                            .Append(',')
                            .Append(xfrmOff.Attribute("y").Value)
                            .Append(',')
                            .Append(widthList).Append(',').Append(heightList);
                        if (boxSize.TryGetValue("table", out lstBoxSize))
                        {
                            lstBoxSize.Add(strCoordinateSize.ToString());
                        }
                        else
                        {
                            boxSize["table"] = new List<string>() { strCoordinateSize.ToString() };
                        }
                    }
                }
            }

            // 遍历CxnSp
            pathText = "./p:cSld/p:spTree/p:cxnSp";
            selText = Util.SelectElementsByPath(slideDoc.Root, pathText);
            if (selText.Count() != 0)
            {
                foreach (XElement shapeElement in selText)
                {
                    // 储存CxnSp和形状的位置和大小信息
                    XElement offElement = Util.SelectElementByPath(shapeElement, "./p:spPr/a:xfrm/a:off");
                    XElement extElement = Util.SelectElementByPath(shapeElement, "./p:spPr/a:xfrm/a:ext");

                    if (offElement != null && extElement != null)
                    {
                        var strCooridateSize = new StringBuilder(64);
                        strCooridateSize.Append(offElement.Attribute("x").Value)
                            .Append(',')
                            .Append(offElement.Attribute("y").Value)
                            .Append(',')
                            .Append(extElement.Attribute("cx").Value).Append(',')
                            .Append(extElement.Attribute("cy").Value);

                        if (boxSize.TryGetValue("line", out lstBoxSize))
                        {
                            lstBoxSize.Add(strCooridateSize.ToString());
                        }
                        else
                        {
                            boxSize["line"] = new List<string>() { strCooridateSize.ToString() };
                        }
                    }
                }
            }

            // An empty dictionary means the slide had no shape with a complete xfrm.
            return boxSize;
        }
            
        /// <summary>
        /// Writes a snapshot from GetBoxCoordinateAndSizeOfSlide back onto a slide, walking the
        /// same paths in the same order. The slide must still hold the same shapes in the same
        /// order: each kind's counter j only advances on shapes that have both off and ext, and for
        /// text, picture-1, picture-2, shape or line a missing key throws as soon as such a shape
        /// is found, while smartArt and table stop their pass instead.
        /// </summary>
        private void SetBoxCoordinateAndSizeOfSlide(XDocument slideDoc, Dictionary<string, List<string>> boxSizeDict)
        {
            // An empty snapshot leaves the slide unchanged.
            if (boxSizeDict.Count == 0)
            {
                return;
            }
            // 遍历普通文本框
            string path = "./p:cSld/p:spTree/p:sp";
            IEnumerable<XElement> s1Text = Util.SelectElementsByPath(slideDoc.Root, path);
                    // 恢复文本框和形状的位置和大小信息
            int j = 0;
            for (int i = 0; i < s1Text.Count(); i++)
            {
                XElement off = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:spPr/a:xfrm/a:off");
                XElement ext = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:spPr/a:xfrm/a:ext");
                if (off != null && ext != null)
                {
                    // The j-th saved string belongs to the j-th eligible shape of this kind; its
                    // fields are x, y, cx, cy.
                    string[] boxOfSize = boxSizeDict["text"][j].Split(',');
                    off.Attribute("x").Value = boxOfSize[0];
                    off.Attribute("y").Value = boxOfSize[1];
                    ext.Attribute("cx").Value = boxOfSize[2];
                    ext.Attribute("cy").Value = boxOfSize[3];
                    j++;
                }    
            }
            // 遍历组合形状图片
            path = "./p:cSld/p:spTree/p:grpSp";
            s1Text = Util.SelectElementsByPath(slideDoc.Root, path);
                    // 恢复组合形状图片和形状的位置和大小信息
			j = 0;
            for (int i = 0; i < s1Text.Count(); i++)
            {
                XElement off = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:grpSpPr/a:xfrm/a:off");
                XElement ext = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:grpSpPr/a:xfrm/a:ext");
                if (off != null && ext != null)
                {
                    string[] boxOfSize = boxSizeDict["picture-1"][j].Split(',');
                     off.Attribute("x").Value = boxOfSize[0];
                    off.Attribute("y").Value = boxOfSize[1];
                    ext.Attribute("cx").Value = boxOfSize[2];
                    ext.Attribute("cy").Value = boxOfSize[3];
                    j++;
                }
            }
            // 遍历图片
            path = "./p:cSld/p:spTree/p:pic";
            s1Text = Util.SelectElementsByPath(slideDoc.Root, path);
                    // 恢复图片和形状的位置和大小信息
			j = 0;
            for (int i = 0; i < s1Text.Count(); i++)
            {
                XElement off = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:spPr/a:xfrm/a:off");
                XElement ext = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:spPr/a:xfrm/a:ext");
                if (off != null && ext != null)
                {
                    string[] boxOfSize = boxSizeDict["picture-2"][j].Split(',');
                    off.Attribute("x").Value = boxOfSize[0];
                    off.Attribute("y").Value = boxOfSize[1];
                    ext.Attribute("cx").Value = boxOfSize[2];
                    ext.Attribute("cy").Value = boxOfSize[3];
                    j++;
                }
            }
            // 遍历组合形状
            path = "./p:cSld/p:spTree/p:grpSp/p:sp";
            s1Text = Util.SelectElementsByPath(slideDoc.Root, path);
                    // 恢复组合形状和形状的位置和大小信息
			j = 0;
            for (int i = 0; i < s1Text.Count(); i++)
            {
                XElement off = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:spPr/a:xfrm/a:off");
                XElement ext = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:spPr/a:xfrm/a:ext");
                if (off != null && ext != null)
                {
                    string[] boxOfSize = boxSizeDict["shape"][j].Split(',');
                    off.Attribute("x").Value = boxOfSize[0];
                    off.Attribute("y").Value = boxOfSize[1];
                    ext.Attribute("cx").Value = boxOfSize[2];
                    ext.Attribute("cy").Value = boxOfSize[3];
                    j++;
                }
            }
            // 接着遍历SmartArt默认结点
            path = "./p:cSld/p:spTree/p:graphicFrame";
            // Every graphicFrame is restored once from the smartArt list and again, offset only,
            // from the table list below.
            s1Text = Util.SelectElementsByPath(slideDoc.Root, path);
			j = 0;
            for (int i = 0; i < s1Text.Count(); i++)
            {
                var offRoot = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:xfrm/a:off");
                var extRoot = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:xfrm/a:ext");
                if (offRoot != null && extRoot != null)
                {
                    // Without a smartArt entry the pass stops at the first graphicFrame that has a
                    // transform.
                    if(!boxSizeDict.ContainsKey("smartArt"))
                    {
                        break;
                    }
                    string[] boxOfSize = boxSizeDict["smartArt"][j].Split(',');
                    offRoot.Attribute("x").Value = boxOfSize[0];
                    offRoot.Attribute("y").Value = boxOfSize[1];
                    extRoot.Attribute("cx").Value = boxOfSize[2];
                    extRoot.Attribute("cy").Value = boxOfSize[3];
                    j++;
                }
            }
            // 接着遍历表格默认结点
            path = "./p:cSld/p:spTree/p:graphicFrame";
            s1Text = Util.SelectElementsByPath(slideDoc.Root, path);
			j = 0;
            for (int i = 0; i < s1Text.Count(); i++)
            {
                var offRoot = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:xfrm/a:off");
                // Only a:off is written for tables; the frame's extent is left alone and the
                // table's own size comes from the column widths and row heights below.
                var extRoot = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:xfrm/a:off");
                string colNodeWidths = "", rowNodeHeights = "";
                // When the frame has no offset, both lists stay empty strings and the loops below
                // change nothing.
                if (offRoot != null && extRoot != null)
                {
                    if (!boxSizeDict.ContainsKey("table"))
                    {
                        break;
                    }
                    string[] boxOfSize = boxSizeDict["table"][j].Split(',');
                    offRoot.Attribute("x").Value = boxOfSize[0];
                    offRoot.Attribute("y").Value = boxOfSize[1];
                    colNodeWidths = boxOfSize[2];
                    rowNodeHeights = boxOfSize[3];
                    j++;
                }
                var tblGridCol = Util.SelectElementsByPath(s1Text.ElementAt(i), "./a:graphic/a:graphicData/a:tbl/a:tblGrid/a:gridCol");
                var tabr = Util.SelectElementsByPath(s1Text.ElementAt(i), "./a:graphic/a:graphicData/a:tbl/a:tr");
                // Splitting "3000000|2000000|" gives three entries, the last empty; empty entries
                // are skipped and k only advances on a written value, so k stays within the array.
                string[] widthTemp = colNodeWidths.Split('|'), rowTemp = rowNodeHeights.Split('|');
                int k = 0;

                foreach (XElement colNode in tblGridCol)
                {
                    if (widthTemp[k] != string.Empty)
                    {
                        colNode.Attribute("w").Value = widthTemp[k++];
                    }
                }
                k = 0;
                foreach (XElement trNode in tabr)
                {
                    if (rowTemp[k] != string.Empty)
                    {
                        trNode.Attribute("h").Value = rowTemp[k++];
                    }
                }         
            }
            // 遍历CxnSp
            path = "./p:cSld/p:spTree/p:cxnSp";
            s1Text = Util.SelectElementsByPath(slideDoc.Root, path);
                    // 恢复CxnSp和形状的位置和大小信息
			j = 0;
            for (int i = 0; i < s1Text.Count(); i++)
            {
                XElement off = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:spPr/a:xfrm/a:off");
                XElement ext = Util.SelectElementByPath(s1Text.ElementAt(i), "./p:spPr/a:xfrm/a:ext");
                if (off != null && ext != null)
                {
                    string[] boxOfSize = boxSizeDict["line"][j].Split(',');
                    off.Attribute("x").Value = boxOfSize[0];
                    off.Attribute("y").Value = boxOfSize[1];
                    ext.Attribute("cx").Value = boxOfSize[2];
                    ext.Attribute("cy").Value = boxOfSize[3];
                    j++;
                }
            }
        }

        /// <summary>
        /// 根据页的匹配，把旧文档的页合并到比较表的页中
        /// </summary>
        private void MatchingSlides()
        {
            // 各个页        
            List<string> lstNewSlidePath = Util.GetAllSlidesPath(this.compareTablePath);

            List<string> matchingNumList = new List<string>();
            // In changed mode GetMatchingListOnSimilarity builds the pairs and sets matchingList
            // itself; otherwise slides are paired by position.
            if (isSlideChanged)
            {
                matchingNumList = GetMatchingListOnSimilarity();
            }
            else
            {
                for (int i = 0; i < newSlideCounts; i++)
                {
                    // Positional pairing: with newSlideCounts 3 this yields "1,4", "2,5", "3,6",
                    // the old numbers being positions in the merged deck.
                    matchingNumList.Add(string.Format("{0},{1}", (i + 1).ToString(), (newSlideCounts + i + 1).ToString()));
                }
                // Only this branch sets matchingList here; the similarity branch sets it inside
                // GetMatchingListOnSimilarity.
                matchingList = matchingNumList;
            }
            
            for (int j = 0; j < matchingNumList.Count; j++)
            {
                string[] splitStr = matchingNumList[j].Split(',');
                // Both numbers become 0-based indexes into lstNewSlidePath; a -1 side becomes -2,
                // so the checks below test for less than zero.
                int tmpIndexNewSlide = int.Parse(splitStr[0]) - 1;
                int tmpIndexOldSlide = int.Parse(splitStr[1]) - 1;
                // Old slide with no partner: it stays on its own slide, shifted into its column,
                // with a table frame showing only its number.
                if (tmpIndexNewSlide < 0)
                {
                    // vmlDrawing relationships are removed from the slide's .rels before the slide
                    // is framed; the drawing parts themselves are not touched here.
                    var newSlideRel1Path = "/ppt/slides/_rels/" + lstNewSlidePath[tmpIndexOldSlide].Split('/').Last() + ".rels";
                    var pathXduc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, newSlideRel1Path);
                    foreach(var re in pathXduc.Root.Elements().ToArray())
                    {
                        var attr = re.Attribute("Type").Value;
                        // string.Compare with ignoreCase true makes the type comparison
                        // case-insensitive.
                        if (string.Compare(attr, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/vmlDrawing", true) == 0)
                        {
                            re.Remove();
                        }
                    }
                    PPTXmlAccessor.WriteXDocumentToCache(pathXduc, this.compareTablePath, newSlideRel1Path);
                    XDocument newSlideXduc1 =
                        PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, lstNewSlidePath[tmpIndexOldSlide]);
                    // true places the slide in the old-slide column; the shift happens before the
                    // frame is inserted, so the frame itself is not moved.
                    this.AdjustCoordinate(newSlideXduc1, true);

                    // Subtracting newSlideCounts turns the merged-deck position back into the old
                    // deck's own number, e.g. index 4 with 3 new slides gives old slide 2.
                    XElement elem = this.AddSlideNumberToCompareTable(-1, tmpIndexOldSlide + 1 - newSlideCounts);
                    // The frame goes in before the slide is written, placed behind the shapes
                    // already on it.
                    this.AddStyleTableToInnerestLayer(newSlideXduc1.Root, elem);

                    PPTXmlAccessor.WriteXDocumentToCache(newSlideXduc1, this.compareTablePath, lstNewSlidePath[tmpIndexOldSlide]);
                    continue;   
                }
                else if (tmpIndexOldSlide < 0)
                {
                    // New slide with no partner: same treatment as above, with the slide placed in
                    // the new-slide column and -1 as the old number so only the new label remains.
                    var newSlideRel2Path = "/ppt/slides/_rels/" + lstNewSlidePath[tmpIndexNewSlide].Split('/').Last() + ".rels";
                    var pathXduc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, newSlideRel2Path);
                    foreach(var re in pathXduc.Root.Elements().ToArray())
                    {
                        var attr = re.Attribute("Type").Value;
                        if (string.Compare(attr, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/vmlDrawing", true) == 0)
                        {
                            re.Remove();
                        }
                    }
                    PPTXmlAccessor.WriteXDocumentToCache(pathXduc, this.compareTablePath, newSlideRel2Path);
                    XDocument newSlideXduc1 =
                        PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, lstNewSlidePath[tmpIndexNewSlide]);
                    this.AdjustCoordinate(newSlideXduc1, false);

                    XElement elem = this.AddSlideNumberToCompareTable(tmpIndexNewSlide + 1, -1);
                    this.AddStyleTableToInnerestLayer(newSlideXduc1.Root, elem);

                    PPTXmlAccessor.WriteXDocumentToCache(newSlideXduc1, this.compareTablePath, lstNewSlidePath[tmpIndexNewSlide]);
                    continue;
                }

                // The old slide's relationships are read so that every resource it references can
                // be re-registered on the new slide. The old slide's shapes are moved onto that
                // new slide.
                // 获取旧文档此页的Relationship
                var newSlideRel2Path1 = "/ppt/slides/_rels/" + lstNewSlidePath[tmpIndexOldSlide].Split('/').Last() + ".rels"; 
                
                var newSlideRelXduc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, newSlideRel2Path1);

                // Old-slide resources are gathered by relationship type as Target to Id;
                // SortedDictionary.Add throws if the same target appears twice under one type.
                SortedDictionary<string, string> imagePathIdOfNewSlide = new SortedDictionary<string, string>();  // 图片相对路径-Id键值对
                SortedDictionary<string, string> olePathFidOfNewSlide = new SortedDictionary<string, string>();  // ole对象相对路径-Id键值对
                SortedDictionary<string, string> packagePathFidOfNewSlide = new SortedDictionary<string, string>();  // package相对路径-Id键值对
                SortedDictionary<string, string> mediaPathFidOfNewSlide = new SortedDictionary<string, string>();  // media相对路径-Id键值对
                SortedDictionary<string, string> audioPathFidOfNewSlide = new SortedDictionary<string, string>();  // audio相对路径-Id键值对
                Dictionary<string, string[]> type1PathOfNewSlide = new Dictionary<string, string[]>();  // 其他类型相对路径-Id、Xmlstring键值对
                // Diagram parts, charts and hyperlinks are not shared with the table slide: each
                // gets a fresh id there and its whole relationship element is copied.
                List<string> type1 = new List<string>(); // 其他类型的标志
                type1.Add("http://schemas.microsoft.com/office/2007/relationships/diagramDrawing");
                type1.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/diagramQuickStyle");
                type1.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/diagramLayout");
                type1.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/diagramData");
                type1.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/diagramColors");
                type1.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/chart");
                type1.Add("http://schemas.openxmlformats.org/officeDocument/2006/relationships/hyperlink");

                // Relationship types outside the five resource kinds and the type1 list, such as
                // the slide layout, are not carried over.
                foreach (XElement el in newSlideRelXduc.Root.Elements())
                {
                    string attr = el.Attribute("Type").Value;
                    if (attr == imageFlag)
                    {
                        imagePathIdOfNewSlide.Add(el.Attribute("Target").Value, el.Attribute("Id").Value);
                    }
                    else if (attr == oleFlag)
                    {
                        olePathFidOfNewSlide.Add(el.Attribute("Target").Value, el.Attribute("Id").Value);
                    }
                    else if (attr == packageFlag)
                    {
                        packagePathFidOfNewSlide.Add(el.Attribute("Target").Value, el.Attribute("Id").Value);
                    }
                    else if (attr == mediaFlag)
                    {
                        mediaPathFidOfNewSlide.Add(el.Attribute("Target").Value, el.Attribute("Id").Value);
                    }
                    else if (attr == audioFlag)
                    {
                        audioPathFidOfNewSlide.Add(el.Attribute("Target").Value, el.Attribute("Id").Value);
                    }
                    else if (type1.Contains(attr))
                    {
                        // The whole relationship element is kept as text so its Type, Target and
                        // any TargetMode survive the copy.
                        type1PathOfNewSlide.Add(el.Attribute("Target").Value, new string[] { el.Attribute("Id").Value, el.ToString() });
                    }
                }

                // 在比较表页（新文档的页）的Relationship中添加旧文档页的Relationship
                // 比较表的页关系路径
                var tgtTablePage1 = "/ppt/slides/_rels/" + lstNewSlidePath[tmpIndexNewSlide].Split('/').Last() + ".rels";
                
                // The table slide is the new slide of the pair; its vmlDrawing relationships are
                // dropped before the old slide's relationships are merged in.
                XDocument newSlideRelTableXduc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, tgtTablePage1);
                foreach(var re in newSlideRelTableXduc.Root.Elements().ToArray())
                {
                    var attr = re.Attribute("Type").Value;
                    if(string.Compare(attr, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/vmlDrawing", true) == 0)
                    {
                        re.Remove();
                    }
                }
                // 比较表中的Image资源键值对
                SortedDictionary<string, string> imagePathIdOfTable = new SortedDictionary<string, string>();

                // 比较表中的OleObject资源键值对
                SortedDictionary<string, string> olePathFidOfTable = new SortedDictionary<string, string>();

                // 比较表中的Package资源键值对
                SortedDictionary<string, string> packagePathFidOfTable = new SortedDictionary<string, string>();

                // 比较表中的Media资源键值对
                SortedDictionary<string, string> mediaPathFidOfTable = new SortedDictionary<string, string>();

                // 比较表中的Audio资源键值对
                SortedDictionary<string, string> audioPathFidOfTable = new SortedDictionary<string, string>();

                // 获取比较表中的最大rId值
                int maxIdIndex = 0;
                // Ids are read as rId followed by a number: Substring(3) drops the prefix,
                // non-numeric rests are skipped, and an id shorter than three characters makes
                // Substring throw. All five passes compute the same maximum; each also collects
                // one resource type of the table slide.
                foreach (XElement el in newSlideRelTableXduc.Root.Elements())
                {
                    // 获取最大idNum值
                    string id = el.Attribute("Id").Value;
                    int idNum;
                    if (int.TryParse(id.Substring(3), out idNum))
                    {
                        if (idNum > maxIdIndex)
                        {
                            maxIdIndex = idNum;
                        }
                    }

                    if (el.Attribute("Type").Value == imageFlag)
                    {
                        imagePathIdOfTable.Add(el.Attribute("Target").Value, id);
                    }
                }
                foreach (XElement el in newSlideRelTableXduc.Root.Elements())
                {
                    // 获取最大idNum值
                    string id = el.Attribute("Id").Value;
                    int idNum;
                    if (int.TryParse(id.Substring(3), out idNum))
                    {
                        if (idNum > maxIdIndex)
                        {
                            maxIdIndex = idNum;
                        }
                    }

                    if (el.Attribute("Type").Value == oleFlag)
                    {
                        olePathFidOfTable.Add(el.Attribute("Target").Value, id);
                    }
                }
                foreach (XElement el in newSlideRelTableXduc.Root.Elements())
                {
                    // 获取最大idNum值
                    string id = el.Attribute("Id").Value;
                    int idNum;
                    if (int.TryParse(id.Substring(3), out idNum))
                    {
                        if (idNum > maxIdIndex)
                        {
                            maxIdIndex = idNum;
                        }
                    }

                    if (el.Attribute("Type").Value == packageFlag)
                    {
                        packagePathFidOfTable.Add(el.Attribute("Target").Value, id);
                    }
                }
                foreach (XElement el in newSlideRelTableXduc.Root.Elements())
                {
                    // 获取最大idNum值
                    string id = el.Attribute("Id").Value;
                    int idNum;
                    if (int.TryParse(id.Substring(3), out idNum))
                    {
                        if (idNum > maxIdIndex)
                        {
                            maxIdIndex = idNum;
                        }
                    }

                    if (el.Attribute("Type").Value == mediaFlag)
                    {
                        mediaPathFidOfTable.Add(el.Attribute("Target").Value, id);
                    }
                }
                foreach (XElement el in newSlideRelTableXduc.Root.Elements())
                {
                    // 获取最大idNum值
                    string id = el.Attribute("Id").Value;
                    int idNum;
                    if (int.TryParse(id.Substring(3), out idNum))
                    {
                        if (idNum > maxIdIndex)
                        {
                            maxIdIndex = idNum;
                        }
                    }

                    if (el.Attribute("Type").Value == audioFlag)
                    {
                        audioPathFidOfTable.Add(el.Attribute("Target").Value, id);
                    }
                }

                // replaceSrcIdOfTabl maps old-slide ids to table-slide ids; insertElementIdOfTabl
                // maps targets that must be added to the table slide to their new ids.
                Dictionary<string, string> replaceSrcIdOfTabl = new Dictionary<string, string>(); // 比较表中需要被替换的Id键值对
                Dictionary<string, string> insertElementIdOfTabl = new Dictionary<string, string>(); // 比较表中需要增加的Id键值对

                // 构造旧文档和比较表Image的资源变换键值对
                foreach (KeyValuePair<string, string> keyValue in imagePathIdOfNewSlide)
                {
                    string tmpString;
                    // A target already referenced from the table slide is reused: if its id
                    // differs, the old id is mapped to the table's id; if the ids are equal,
                    // nothing needs replacing.
                    if (imagePathIdOfTable.TryGetValue(keyValue.Key, out tmpString))
                    {
                        if (tmpString != keyValue.Value)
                        {
                            replaceSrcIdOfTabl.Add(keyValue.Value, tmpString);
                        }
                    }
                    else
                    {
                        // A target not yet on the table slide gets the next free id, e.g. with
                        // rId7 as the highest, rId2 pointing to ../media/image3.png is added as
                        // rId8 and rId2 is mapped to rId8.
                        insertElementIdOfTabl.Add(keyValue.Key, "rId" + (++maxIdIndex));
                        replaceSrcIdOfTabl.Add(keyValue.Value, "rId" + maxIdIndex);
                    }
                }

                // 构造旧文档和比较表Ole的资源变换键值对
                foreach (KeyValuePair<string, string> keyValue in olePathFidOfNewSlide)
                {
                    string tmpString;
                    if (olePathFidOfTable.TryGetValue(keyValue.Key, out tmpString))
                    {
                        if (tmpString != keyValue.Value)
                        {
                            replaceSrcIdOfTabl.Add(keyValue.Value, tmpString);
                        }
                    }
                    else
                    {
                        insertElementIdOfTabl.Add(keyValue.Key, "rId" + (++maxIdIndex));
                        replaceSrcIdOfTabl.Add(keyValue.Value, "rId" + maxIdIndex);
                    }
                }

                // 构造旧文档和比较表Package的资源变换键值对
                foreach (KeyValuePair<string, string> keyValue in packagePathFidOfNewSlide)
                {
                    string tmpString;
                    if (packagePathFidOfTable.TryGetValue(keyValue.Key, out tmpString))
                    {
                        if (tmpString != keyValue.Value)
                        {
                            replaceSrcIdOfTabl.Add(keyValue.Value, tmpString);
                        }
                    }
                    else
                    {
                        insertElementIdOfTabl.Add(keyValue.Key, "rId" + (++maxIdIndex));
                        replaceSrcIdOfTabl.Add(keyValue.Value, "rId" + maxIdIndex);
                    }
                }

                // 构造旧文档和比较表Video的资源变换键值对
                foreach (KeyValuePair<string, string> keyValue in mediaPathFidOfNewSlide)
                {
                    string tmpString;
                    if (mediaPathFidOfTable.TryGetValue(keyValue.Key, out tmpString))
                    {
                        if (tmpString != keyValue.Value)
                        {
                            replaceSrcIdOfTabl.Add(keyValue.Value, tmpString);
                        }
                    }
                    else
                    {
                        insertElementIdOfTabl.Add(keyValue.Key, "rId" + (++maxIdIndex));
                        replaceSrcIdOfTabl.Add(keyValue.Value, "rId" + maxIdIndex);
                    }
                }

                // 构造旧文档和比较表Audio的资源变换键值对
                foreach (KeyValuePair<string, string> keyValue in audioPathFidOfNewSlide)
                {
                    string tmpString;
                    if (audioPathFidOfTable.TryGetValue(keyValue.Key, out tmpString))
                    {
                        if (tmpString != keyValue.Value)
                        {
                            replaceSrcIdOfTabl.Add(keyValue.Value, tmpString);
                        }
                    }
                    else
                    {
                        insertElementIdOfTabl.Add(keyValue.Key, "rId" + (++maxIdIndex));
                        replaceSrcIdOfTabl.Add(keyValue.Value, "rId" + maxIdIndex);
                    }
                }

                // 构造旧文档和比较表其他类型的资源变换键值对
                foreach (KeyValuePair<string, string[]> keyValue in type1PathOfNewSlide)
                {
                    // Every other-type relationship gets a new id; the array stored in the
                    // dictionary is updated so the copied element below carries that id.
                    replaceSrcIdOfTabl.Add(keyValue.Value[0], "rId" + (++maxIdIndex));
                    type1PathOfNewSlide[keyValue.Key][0] = "rId" + maxIdIndex;
                }

                // 在比较表Page的Relationship中添加的元素
                XNamespace relationshipNameSpace = @"http://schemas.openxmlformats.org/package/2006/relationships";

                // 在比较表中增加外部资源的定义
                if (insertElementIdOfTabl.Count != 0)
                {
                    foreach (KeyValuePair<string, string> keyValue in insertElementIdOfTabl)
                    {
                        // New relationships use the package relationships namespace, matching the
                        // existing children of the .rels root.
                        XElement tmpInsertElement = new XElement(relationshipNameSpace + "Relationship");

                        tmpInsertElement.SetAttributeValue("Target", keyValue.Key);
                        // The relationship type is taken from whichever old-slide map holds the
                        // target, checked image, OLE, media, audio in that order; anything else is
                        // written as a package relationship.
                        if (imagePathIdOfNewSlide.ContainsKey(keyValue.Key))
                        {
                            tmpInsertElement.SetAttributeValue("Type", imageFlag);
                        }
                        else if (olePathFidOfNewSlide.ContainsKey(keyValue.Key))
                        {
                            tmpInsertElement.SetAttributeValue("Type", oleFlag);
                        }
                        else if (mediaPathFidOfNewSlide.ContainsKey(keyValue.Key))
                        {
                            tmpInsertElement.SetAttributeValue("Type", mediaFlag);
                        }
                        else if (audioPathFidOfNewSlide.ContainsKey(keyValue.Key))
                        {
                            tmpInsertElement.SetAttributeValue("Type", audioFlag);
                        }
                        else
                        {
                            tmpInsertElement.SetAttributeValue("Type", packageFlag);
                        }
                        tmpInsertElement.SetAttributeValue("Id", keyValue.Value);

                        newSlideRelTableXduc.Root.Add(tmpInsertElement);
                    }
                }

                // 在比较表中增加type1的定义
                if (type1PathOfNewSlide.Count != 0)
                {
                    foreach (KeyValuePair<string, string[]> keyValue in type1PathOfNewSlide)
                    {
                        // The saved XML text is parsed back, keeping its Type, Target and other
                        // attributes, and only the Id is replaced.
                        XElement tmpInsertElement2 = XElement.Parse(keyValue.Value[1]);
                        tmpInsertElement2.SetAttributeValue("Id", keyValue.Value[0]);

                        newSlideRelTableXduc.Root.Add(tmpInsertElement2);
                    }
                }
                // 替换并保存比较表
                PPTXmlAccessor.WriteXDocumentToCache(newSlideRelTableXduc, this.compareTablePath, tgtTablePage1);

                // 替换旧文档页中对资源的引用
                XDocument srcSlide = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, lstNewSlidePath[tmpIndexOldSlide]);
                //遍历Element找属性
                foreach(XElement el in srcSlide.Descendants())
                {
                    // Every element of the old slide is checked for p14:embed, r:embed and r:id; a
                    // value found in the map is replaced with its table-slide id, and ids not in
                    // the map stay as they are.
                    XAttribute att = el.Attribute(p14Ns + "embed");
                    if (att != null)
                    {
                        string tstr = att.Value;
                        string tnewstr;
                        if (replaceSrcIdOfTabl.TryGetValue(tstr, out tnewstr))
                        {
                            att.Value = tnewstr;
                        }
                    }
                    att = el.Attribute(rNs + "embed");
                    if (att != null)
                    {
                        string tstr = att.Value;
                        string tnewstr;
                        if (replaceSrcIdOfTabl.TryGetValue(tstr, out tnewstr))
                        {
                            att.Value = tnewstr;
                        }
                    }
                    att = el.Attribute(rNs + "id");
                    if (att != null)
                    {
                        string tstr = att.Value;
                        string tnewstr;
                        if (replaceSrcIdOfTabl.TryGetValue(tstr, out tnewstr))
                        {
                            att.Value = tnewstr;
                        }
                    }
                }
                XNamespace relationsName = @"http://schemas.openxmlformats.org/drawingml/2006/diagram";
                // Diagram relIds carry several relationship attributes; r:id is skipped here
                // because the loop above already rewrote it, so each attribute is looked up in the
                // map only once.
                foreach (XElement el in srcSlide.Descendants(relationsName + "relIds"))
                {
                    foreach (XAttribute attr in el.Attributes())
                    {
                        if (attr.Name != rNs + "id")
                        {
                            string tstr = attr.Value;
                            string tnewstr;
                            if (replaceSrcIdOfTabl.TryGetValue(tstr, out tnewstr))
                            {
                                attr.Value = tnewstr;
                            }
                        }
                    }
                }

                XNamespace chartName = @"http://schemas.openxmlformats.org/drawingml/2006/chart";
                // The same single lookup is done for the attributes of c:chart elements other than
                // r:id.
                foreach (XElement el in srcSlide.Descendants(chartName + "chart"))
                {
                    foreach (XAttribute attr in el.Attributes())
                    {
                        if (attr.Name != rNs + "id")
                        {
                            string tstr = attr.Value;
                            string tnewstr;
                            if (replaceSrcIdOfTabl.TryGetValue(tstr, out tnewstr))
                            {
                                attr.Value = tnewstr;
                            }
                        }
                    }
                }
                
                // 调整旧幻灯片的位置和大小信息
                this.AdjustCoordinate(srcSlide, true);
                
                // 去掉形状树的组合属性节点，只保留其中的形状

                XElement sldNode = Util.SelectElementByPath(srcSlide.Root, "./p:cSld/p:spTree");
                // The old slide was shifted into its column just before this; its spTree's group
                // properties are removed so that only its shapes are moved onto the table slide.
                IEnumerable<XElement> sldNodes = sldNode.Elements();
                List<XElement> sldNodeList = new List<XElement>();
                // Nodes are collected first and removed afterwards, because removing while walking
                // the lazy Elements() sequence would disturb the scan.
                for (int k = 0; k < sldNodes.Count(); k++)
                {
                    XElement xe = sldNodes.ElementAt(k);
                    if (xe.Name.LocalName == "nvGrpSpPr" || xe.Name.LocalName == "grpSpPr")
                    {
                        sldNodeList.Add(xe);
                    }
                }

                foreach(XElement xe in sldNodeList)
                {
                    xe.Remove();
                }

                // The table slide is shifted before the frame and the old shapes are added, so
                // neither the frame nor the already shifted old shapes are moved a second time.
                XDocument tableSlideXduc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, lstNewSlidePath[tmpIndexNewSlide]);
                // false places the new slide's own shapes in the new-slide column.
                this.AdjustCoordinate(tableSlideXduc, false);

                // Both numbers of the pair go into the frame; the old one is converted back to the
                // old deck's own numbering.
                XElement tableElem = this.AddSlideNumberToCompareTable(tmpIndexNewSlide + 1, tmpIndexOldSlide + 1 - newSlideCounts);
                this.AddStyleTableToInnerestLayer(tableSlideXduc.Root, tableElem);

                // sldNodes is still the lazy Elements() of the old spTree, so it now yields only
                // the remaining shapes, which AddElementsUnderPath places under the table slide's
                // spTree.
                Util.AddElementsUnderPath(tableSlideXduc, "./p:cSld/p:spTree", sldNodes);

                //寻找和播放有关的element，将其删除
                XElement timing = tableSlideXduc.Root.Element(pNs + "timing");
                // The new slide's animation timing is removed from the merged slide.
                if (timing != null)
                {
                    timing.Remove();
                }
                

                // Only the table slide and the two relationship parts are written here; the edited
                // old slide XML is not written back, and removal of slides whose id drops out of
                // the order is left to ChangeSlideListOrder.
                PPTXmlAccessor.WriteXDocumentToCache(tableSlideXduc, this.compareTablePath, lstNewSlidePath[tmpIndexNewSlide]);
            }

            // Reorders presentation.xml to follow the pairs and deletes slides whose ids no pair
            // uses.
            ChangeSlideListOrder(matchingNumList);
        }

        

        /// <summary>
        /// Depth-first walk over runs of old slides. Each key lists the later runs that start
        /// higher, and every path from a key to a run with no successors becomes one chain in
        /// container. routePoint carries the path so far; each successor continues a copy of it.
        /// </summary>
        private void CombineTheRelatedSequence(SortedDictionary<int, List<int>> sortedDic, SortedDictionary<int, List<int>> sortedDicChange, List<List<int>> container, ref List<int> routePoint)
        {
            List<int> tmpList;
            SortedDictionary<int, List<int>> tmpDic;
            foreach (KeyValuePair<int, List<int>> keyValue in sortedDicChange)
            {
                // A run with no successors ends a chain: the path so far plus this run is stored.
                // For runs starting at old numbers 4, 7 and 5, run 0 leads to runs 1 and 2, giving
                // chains [0,1], [0,2], [1] and [2].
                if (keyValue.Value.Count == 0)
                {
                    tmpList = new List<int>();
                    if (routePoint.Count == 0)
                    {
                        tmpList.Add(keyValue.Key);
                    }
                    else
                    {
                        foreach (int tmp in routePoint)
                        {
                            tmpList.Add(tmp);
                        }
                        tmpList.Add(keyValue.Key);
                    }
                    container.Add(tmpList);
                    // Resetting reaches the caller's variable through ref; recursive calls get
                    // their own branch copy, so at the top level routePoint stays empty for the
                    // next key.
                    routePoint = new List<int>();
                }
                else
                {
                    foreach (int tmp in keyValue.Value)
                    {
                        tmpDic = new SortedDictionary<int, List<int>>();
                        tmpDic.Add(tmp, sortedDic[tmp]);
                        // A fresh list per successor keeps sibling branches from sharing or
                        // altering one path.
                        List<int> branchRoute = new List<int>(routePoint) { keyValue.Key };
                        CombineTheRelatedSequence(sortedDic, tmpDic, container, ref branchRoute);
                    }
                }
            }
        }

        /// <summary>
        /// 计算每一对页之间的图片相似度
        /// </summary>
        /// <returns></returns>
        private List<List<double>> CalculateImageSimilarity()
        {
            // Returns one row per new slide and one column per old slide. -2 means neither slide
            // of the pair has an image relationship, -1 means only one has; otherwise the score
            // combines how many image targets the two share with how alike their use counts are.
            List<string> sldPaths = Util.GetAllSlidesPath(this.compareTablePath);

            List<List<double>> similaritys = new List<List<double>>();

            for (int i = 0; i < this.newSlideCounts; i++)
            {
                List<double> sims = new List<double>();
                string[] strTmp = sldPaths[i].Split('/');
                string sldName = strTmp[strTmp.Length - 1];
                string sldRelPath = "/ppt/slides/_rels/" + sldName + ".rels";
                XDocument sldRelXdoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, sldRelPath);

                // Maps each image target of the new slide to how many a:blip elements embed its
                // relationship id; a target not embedded through a:blip counts 0.
                Dictionary<string, int> imageOfSlideOfIdx = new Dictionary<string, int>();

                foreach (XElement xe in sldRelXdoc.Root.Elements())
                {
                    if (xe.Attribute("Type").Value == imageFlag)
                    {
                        string id = xe.Attribute("Id").Value;

                        int cnImg = 0;

                        XDocument inSldXdoc =
                            PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, sldPaths[i]);
                        foreach (XElement inXe in inSldXdoc.Descendants(aNs + "blip"))
                        {
                            // 统计引用该图片的r:embed属性
                            if (inXe.Attribute(rNs + "embed") != null && inXe.Attribute(rNs + "embed").Value == id)
                            {
                                cnImg++;
                            }
                        }

                        // Dictionary.Add throws if two image relationships of one slide share a
                        // target.
                        imageOfSlideOfIdx.Add(xe.Attribute("Target").Value, cnImg);
                    }
                }

                // 比较表的相关图片判断
                for (int j = 0; j < oldSlideCounts; j++)
                {
                    // Old slide j sits at merged-deck index newSlideCounts + j.
                    strTmp = sldPaths[j + this.newSlideCounts].Split('/');
                    string oldSldName = strTmp[strTmp.Length - 1];
                    string oldSldRelPath = "/ppt/slides/_rels/" + oldSldName + ".rels";
                    XDocument oldSldRelXdoc =
                        PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, oldSldRelPath);

                    Dictionary<string, int> oldImageOfSldOfId = new Dictionary<string, int>();

                    foreach (XElement xe in oldSldRelXdoc.Root.Elements())
                    {
                        if (xe.Attribute("Type").Value == imageFlag)
                        {
                            string id = xe.Attribute("Id").Value;

                            int cnImg = 0;

                            XDocument inSldXdoc =
                                PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath,
                                    sldPaths[j + this.newSlideCounts]);
                            foreach (XElement inXe in inSldXdoc.Descendants(aNs + "blip"))
                            {
                                if (inXe.Attribute(rNs + "embed") != null && inXe.Attribute(rNs + "embed").Value == id)
                                {
                                    cnImg++;
                                }
                            }
                            oldImageOfSldOfId.Add(xe.Attribute("Target").Value, cnImg);
                        }
                    }

                    // 一方没有找到图片，则跳过
                    if (imageOfSlideOfIdx.Count == 0 && oldImageOfSldOfId.Count == 0)
                    {
                        sims.Add(-2);
                        continue;
                    }
                    // -1: only one side of the pair has images.
                    if (imageOfSlideOfIdx.Count == 0 || oldImageOfSldOfId.Count == 0)
                    {
                        sims.Add(-1);
                        continue;
                    }

                    // 否则，开始计算图片的相似度
                    double tmpCntPicEqu = 0;
                    double tmpCntPicReal = 0;
                    double tmpSumPicAct = 0;
                    List<double> lstSimilarityOfImageScale = new List<double>();
                    // Targets are compared as strings; both slides live in the same package, so an
                    // equal target names the same media part.
                    foreach (KeyValuePair<string, int> keyValue0 in imageOfSlideOfIdx)
                    {
                        tmpCntPicReal++;
                        foreach (KeyValuePair<string, int> keyValue1 in oldImageOfSldOfId)
                        {
                            if (keyValue0.Key == keyValue1.Key)
                            {
                                tmpCntPicEqu++;
                                // For each shared target both use counts are added to
                                // tmpSumPicAct, and the smaller count over the larger is kept as
                                // that target's scale.
                                tmpSumPicAct += keyValue0.Value + keyValue1.Value;

                                lstSimilarityOfImageScale.Add(keyValue0.Value < keyValue1.Value
                                    ? keyValue0.Value / (double)keyValue1.Value
                                    : keyValue1.Value / (double)keyValue0.Value);
                                break;
                            }
                        }
                    }

                    // tmpCntPicReal becomes the size of the union: the new slide's targets plus
                    // the old slide's targets not shared.
                    tmpCntPicReal += oldImageOfSldOfId.Count - tmpCntPicEqu;

                    double tmpSumPicTotal = 0;

                    foreach (KeyValuePair<string, int> keyValue in imageOfSlideOfIdx)
                    {
                        tmpSumPicTotal += keyValue.Value;
                    }

                    foreach (KeyValuePair<string, int> keyValue in oldImageOfSldOfId)
                    {
                        tmpSumPicTotal += keyValue.Value;
                    }

                    double tmpSumPicRelatedNum = 0;

                    foreach (var imageScale in lstSimilarityOfImageScale)
                    {
                        tmpSumPicRelatedNum += imageScale;
                    }

                    // Worked example: new {a:1, b:1}, old {a:2}: shared 1, union 2, act 3, total
                    // 4, scale 0.5, so (1/2) * ((0.5 + 3/4) / 2) = 0.3125. Identical sets with
                    // equal counts give (n + 1) / (n + 1) = 1, e.g. one shared image used once on
                    // each side: 1 * ((1 + 1) / 2) = 1.
                    double tmpSim = (tmpCntPicEqu / tmpCntPicReal) *
                                    ((tmpSumPicRelatedNum + (tmpSumPicAct / tmpSumPicTotal)) / (tmpCntPicEqu + 1));

                    sims.Add(tmpSim);
                }
                similaritys.Add(sims);
            }
            
            return similaritys;
        }

        /// <summary>
        /// 计算SmartArt的相似度
        /// </summary>
        /// <returns></returns>
        private List<List<double>> CalculateSmartArtSimilarity()
        {
            // 每一项都是List<double>，其中double元素的数量即为旧文档页数
            List<List<double>> similaritys = new List<List<double>>();

            // 获取文档中所有的页
            List<string> sldPaths = Util.GetAllSlidesPath(this.compareTablePath);
              
            // 新文档
            for (int i = 0; i < this.newSlideCounts; i++)
            {
                List<double> sims = new List<double>();
                
                string[] strT = sldPaths[i].Split('/');
                string tgtRelSld = "/ppt/slides/_rels/" + strT[strT.Length - 1] + ".rels";
                var tgtRelSldXdoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, tgtRelSld).Root;
                
                // 获得相关的SmartArt数据文件路径
                List<string> sldPathSmtArtDt = new List<string>();
                // 定位到所有关系类型为SmartArt数据的结点
                XNamespace relationNss = @"http://schemas.openxmlformats.org/package/2006/relationships";
                // Each diagramData relationship target is kept; the a:t texts of those data parts
                // are concatenated in relationship order to form the slide's SmartArt text.
                foreach (XElement xe in tgtRelSldXdoc.Descendants(relationNss + "Relationship"))
                {
                    if (xe.Attribute("Type").Value == @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/diagramData")
                    {
                        sldPathSmtArtDt.Add(xe.Attribute("Target").Value);
                    }
                }


                // 获取每一页中作用于SmartArt的属性值（新文档）
                string newSlideSmtArtVal = "";
                foreach (string tmpStr in sldPathSmtArtDt)
                {
                    // Remove(0, 3) drops the leading ../, e.g. ../diagrams/data1.xml becomes
                    // /ppt/diagrams/data1.xml.
                    var sldPathSmtArt = "/ppt/" + tmpStr.Remove(0, 3);
                    var sldAllSmtArt = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, sldPathSmtArt).Root;
                    foreach (XElement xe in sldAllSmtArt.Descendants(aNs + "t"))
                    {
                        newSlideSmtArtVal += xe.Value;
                    }
                }


                // 获取每一页中作用于SmartArt的图片（新文档）
                List<string> imageSA = new List<string>();
                // Only the first diagram's images are used: the first run of digits in its target
                // picks the data part's .rels, e.g. ../diagrams/data12.xml gives
                // /ppt/diagrams/_rels/data12.xml.rels.
                Regex regImg = new Regex(@"\d+");
                if (sldPathSmtArtDt.Count != 0)
                {
                    // 获取和SmartArt相关的关系文件
                    string tgtGet = string.Format("/ppt/diagrams/_rels/data{0}.xml.rels", regImg.Match(sldPathSmtArtDt.First()).ToString());
                    XDocument slideSmtArt = null;
                    // The data part's .rels is optional; without it the slide's SmartArt counts as
                    // having no images.
                    if (PackageUtility.IsPartExists(this.compareTablePath, tgtGet))
                    {
                        slideSmtArt = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, tgtGet);
                    }
                    if (slideSmtArt != null)
                    {
                        // 获取和SmartArt相关的图片文件
                        foreach (XElement xe in slideSmtArt.Root.Elements())
                        {
                            if (xe.Attribute("Type").Value == imageFlag)
                            {
                                imageSA.Add(xe.Attribute("Target").Value);
                            }
                        }
                    }
                }

                // 比较表
                for (int j = 0; j < this.oldSlideCounts; j++)
                {
                    // Split('/')[3] takes the file name from a path shaped like
                    // /ppt/slides/slideN.xml, whose first segment is empty.
                    string tgtRelSldOld = string.Format(@"/ppt/slides/_rels/{0}.rels", sldPaths[this.newSlideCounts + j].Split('/')[3]);
                    var oldSldPathSmtArtDt = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, tgtRelSldOld).Root;

                    // 获得相关的SmartArt数据文件路径
                    List<string> oldSldSmtArtDt = new List<string>();
                    // 定位到所有关系类型为SmartArt数据的结点
                    foreach (XElement xe in oldSldPathSmtArtDt.Descendants(relationNss + "Relationship"))
                    {
                        if (xe.Attribute("Type").Value == @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/diagramData")
                        {
                            oldSldSmtArtDt.Add(xe.Attribute("Target").Value);
                        }
                    }
                    
                    // 一方没有找到SmartArt，则跳过
                    if (sldPathSmtArtDt.Count == 0 && oldSldSmtArtDt.Count == 0)
                    {
                        // Same convention as the image scores: -2 when neither slide has SmartArt,
                        // -1 when only one has.
                        sims.Add(-2);
                        continue;
                    }

                    if (sldPathSmtArtDt.Count == 0 || oldSldSmtArtDt.Count == 0)
                    {
                        sims.Add(-1);
                        continue;
                    }
                    

                    // 获取每一页中作用于SmartArt的属性值（旧文档）
                    string oldSlideSmtArtVal = "";
                    foreach (string tmpStr in oldSldSmtArtDt)
                    {
                        // Old-slide diagram texts are gathered the same way as the new slide's
                        // above.
                        var oldSldPathSmtArt = "/ppt/" + tmpStr.Remove(0, 3);
                        var oldSldAllSmtArt = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, oldSldPathSmtArt).Root;
                        foreach (XElement xe in oldSldAllSmtArt.Descendants(aNs + "t"))
                        {
                            oldSlideSmtArtVal += xe.Value;
                        }
                    }


                    // 获取每一页中作用于SmartArt的图片（旧文档）
                    List<string> oldImageSA = new List<string>();
                    if (oldSldSmtArtDt.Count != 0)
                    {
                        // 获取和SmartArt相关的关系文件
                        string tgtGet = string.Format("/ppt/diagrams/_rels/data{0}.xml.rels", regImg.Match(oldSldSmtArtDt.First()).ToString());
                        XDocument oldSldSmtArt = null;
                        if (PackageUtility.IsPartExists(this.compareTablePath, tgtGet))
                        {
                            oldSldSmtArt = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, tgtGet);
                        }
                        if (oldSldSmtArt != null)
                        {
                            // 获取和SmartArt相关的图片文件
                            foreach (XElement xe in oldSldSmtArt.Root.Elements())
                            {
                                if (xe.Attribute("Type").Value == imageFlag)
                                {
                                    oldImageSA.Add(xe.Attribute("Target").Value);
                                }
                            }
                        }
                    }

                    // Text likeness of the SmartArt comes from StringMatchRateChecker; images then
                    // adjust it.
                    StringMatchRateChecker tx = new StringMatchRateChecker(newSlideSmtArtVal, oldSlideSmtArtVal);
                    double simTemp = tx.GetMatchRate();

                    // Neither side has SmartArt images: the text score alone is used.
                    if (imageSA.Count == 0 && oldImageSA.Count == 0)
                    {
                        sims.Add(simTemp);
                        continue;
                    }

                    // If only one side has SmartArt images the text score is halved, e.g. 0.8
                    // becomes 0.4.
                    if (imageSA.Count == 0 || oldImageSA.Count == 0)
                    {
                        sims.Add(simTemp / 2);
                        continue;
                    }
                    

                    // 计算出关联的图片
                    int sharedImageCount = 0;
                    foreach (string tmpStrSA in imageSA)
                    {
                        if (oldImageSA.Contains(tmpStrSA))
                        {
                            sharedImageCount++;
                        }
                    }
                    
                    // Shared images are divided by the larger image count, e.g. 2 shared with 2
                    // new and 3 old gives 2/3; with a text score of 0.8 the result is (0.8 +
                    // 0.667) / 2, about 0.733.
                    double sharedImageRate = sharedImageCount / (double)(imageSA.Count > oldImageSA.Count ? imageSA.Count : oldImageSA.Count);

                    sims.Add((simTemp + sharedImageRate) / 2);
                }
                similaritys.Add(sims);
            }
            return similaritys;
        }

        /// <summary>
        /// 计算图表相似度
        /// </summary>
        /// <returns></returns>
        private List<List<double>> CalculateGraphSimilarity()
        {
            // 每一项都是List<double>，其中double元素的数量即为旧文档页数
            List<List<double>> similaritys = new List<List<double>>();
            // 获取文档中所有的页
            List<string> slidePaths = Util.GetAllSlidesPath(this.compareTablePath);

            // 新文档
            for (int i = 0; i < this.newSlideCounts; i++)
            {
                List<double> sims = new List<double>();
                string[] strT = slidePaths[i].Split('/');
                string tgtRelSldNew = string.Format(@"/ppt/slides/_rels/{0}.rels", strT[strT.Length - 1]);
                // Chart targets come from the new slide's relationships, and the c:v values of all
                // its charts are joined into one string.
                XElement newSldChartVal = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, tgtRelSldNew).Root;

                // 获得相关的图表文件路径
                List<string> newSlideChartVals = new List<string>();
                // 定位到所有关系类型为Chart的结点
                XNamespace relationNss = @"http://schemas.openxmlformats.org/package/2006/relationships";
                foreach (XElement xe in newSldChartVal.Descendants(relationNss + "Relationship"))
                {
                    if (xe.Attribute("Type").Value == @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/chart")
                    {   
                        newSlideChartVals.Add(xe.Attribute("Target").Value);
                    }
                }


                // 获取每一页中作用于Chart的属性值（新文档）
                string newSldChartValue = "";
                XNamespace grNss = @"http://schemas.openxmlformats.org/drawingml/2006/chart";
                foreach (string tmpStr in newSlideChartVals)
                {
                    // As with SmartArt, Remove(0, 3) strips ../ from targets such as
                    // ../charts/chart1.xml.
                    var newSldChart = "/ppt/" + tmpStr.Remove(0, 3);
                    var newSlideChart = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, newSldChart).Root;                   
                    // 获取数据标记值
                    foreach (XElement xe in newSlideChart.Descendants(grNss + "v"))
                    {
                        newSldChartValue += xe.Value;
                    }
                }


                // 比较表
                for (int j = 0; j < this.oldSlideCounts; j++)
                {
                    // Same path shape requirement as in CalculateSmartArtSimilarity: the file name
                    // must be the fourth segment.
                    string tgtRelSldOld = string.Format(@"/ppt/slides/_rels/{0}.rels", slidePaths[this.newSlideCounts + j].Split('/')[3]);
                    XElement oldSldChartVal = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, tgtRelSldOld).Root;

                    // 获得相关的图表文件路径
                    List<string> oldSlideChartVals = new List<string>();
                    // 定位到所有关系类型为Chart的结点
                    foreach (XElement xe in oldSldChartVal.Descendants(relationNss + "Relationship"))
                    {
                        if (xe.Attribute("Type").Value == @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/chart")
                        {
                            oldSlideChartVals.Add(xe.Attribute("Target").Value);
                        }
                    }

                    // 一方没有找到图表，则跳过
                    if (newSlideChartVals.Count == 0 && oldSlideChartVals.Count == 0)
                    {
                        // Scores follow the same -2 and -1 convention as the image and SmartArt
                        // matrices.
                        sims.Add(-2);
                        continue;
                    }

                    if (newSlideChartVals.Count == 0 || oldSlideChartVals.Count == 0)
                    {
                        sims.Add(-1);
                        continue;
                    }

                    // 获取每一页中作用于Chart的属性值（旧文档）
                    string oldSldChartValue = "";
                    foreach (string tmpStr in oldSlideChartVals)
                    {
                        var oldSldChart = "/ppt/" + tmpStr.Remove(0, 3);
                        var oldSlideChart = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, oldSldChart).Root;                        
                        // 获取数据标记值
                        foreach (XElement xe in oldSlideChart.Descendants(grNss + "v"))
                        {
                            oldSldChartValue += xe.Value;
                        }
                    }

                    // Values are joined without separators before comparison, so values 1 and 23
                    // give the same string as 12 and 3.
                    StringMatchRateChecker tx = new StringMatchRateChecker(newSldChartValue, oldSldChartValue);
                    sims.Add(tx.GetMatchRate());
                }
                similaritys.Add(sims);
            }
            return similaritys;
        }

        /// <summary>
        /// 根据slide坐标调整对比图
        /// </summary>
        /// <param name="slideXml"></param>
        /// <param name="isOldSlide"></param>
        private void AdjustCoordinate(XDocument slideXml, bool isOldSlide)
        {
            // Shifts top-level shapes, including those under mc:Choice, into the table cells:
            // right by col1Width, plus col2Width for the slide of the right column (the old one
            // unless IsNewColumnLeft is off), and down by raw1Height. For example, with a
            // 9144000-wide slide, a right-column shape at x=0 moves to 10296303.
            int adjuster = 0;
            if (isOldSlide == this.dataReader.IsNewColumnLeft)
            {
                adjuster = col2Width;
            }
            // Only direct children of spTree and of mc:Choice are moved; shapes inside a group
            // move with the group's own offset.
            var pathText = "./p:cSld/p:spTree/p:sp";
            var s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    XElement root = Util.SelectElementByPath(xel, "./p:spPr/a:xfrm/a:off");
                    if (root != null)
                    {
                        // Offsets are parsed as int and written back as text; the extent is not
                        // changed, so only the position moves.
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
            // Shapes wrapped in mc:AlternateContent are shifted only in their mc:Choice branch.
            pathText = "./p:cSld/p:spTree/mc:AlternateContent/mc:Choice/p:sp";
            s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    XElement root = Util.SelectElementByPath(xel, "./p:spPr/a:xfrm/a:off");
                    if (root != null)
                    {
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
            pathText = "./p:cSld/p:spTree/p:grpSp";
            s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    XElement root = Util.SelectElementByPath(xel, "./p:grpSpPr/a:xfrm/a:off");
                    if (root != null)
                    {
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
            pathText = "./p:cSld/p:spTree/mc:AlternateContent/mc:Choice/p:grpSp";
            s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    XElement root = Util.SelectElementByPath(xel, "./p:grpSpPr/a:xfrm/a:off");
                    if (root != null)
                    {
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
            pathText = "./p:cSld/p:spTree/p:pic";
            s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    XElement root = Util.SelectElementByPath(xel, "./p:spPr/a:xfrm/a:off");
                    if (root != null)
                    {
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
            pathText = "./p:cSld/p:spTree/mc:AlternateContent/mc:Choice/p:pic";
            s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    XElement root = Util.SelectElementByPath(xel, "./p:spPr/a:xfrm/a:off");
                    if (root != null)
                    {
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
            pathText = "./p:cSld/p:spTree/p:graphicFrame";
            s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    // A graphicFrame keeps its transform in p:xfrm directly, not inside spPr.
                    XElement root = Util.SelectElementByPath(xel, "./p:xfrm/a:off");
                    if (root != null)
                    {
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
            pathText = "./p:cSld/p:spTree/mc:AlternateContent/mc:Choice/p:graphicFrame";
            s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    XElement root = Util.SelectElementByPath(xel, "./p:xfrm/a:off");
                    if (root != null)
                    {
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
            pathText = "./p:cSld/p:spTree/p:cxnSp";
            s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    XElement root = Util.SelectElementByPath(xel, "./p:spPr/a:xfrm/a:off");
                    if (root != null)
                    {
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
            pathText = "./p:cSld/p:spTree/mc:AlternateContent/mc:Choice/p:cxnSp";
            s1Text = Util.SelectElementsByPath(slideXml.Root, pathText);
            if (s1Text.Count() != 0)
            {
                foreach (XElement xel in s1Text)
                {
                    XElement root = Util.SelectElementByPath(xel, "./p:spPr/a:xfrm/a:off");
                    if (root != null)
                    {
                        root.Attribute("x").Value = (int.Parse(root.Attribute("x").Value) + this.col1Width + adjuster).ToString();
                        root.Attribute("y").Value = (int.Parse(root.Attribute("y").Value) + this.raw1Height).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Sizes the template table's columns and rows to this comparison's dimensions and, when
        /// the new column is on the right, swaps the two header labels. Nothing happens if the
        /// element holds no a:tbl.
        /// </summary>
        private void SetTableStyle(XElement compareTableStyleElement)
        {
            var pathText = "./a:graphic/a:graphicData/a:tbl";
            var selText = Util.SelectElementByPath(compareTableStyleElement, pathText);
            if (selText == null)
            {
                return;
            }

            // Children of a:tbl are walked in document order so the first a:tr met gets the header
            // height and every later one the slide height.
            XNode tmpNode = selText.FirstNode;

            int rowCounter = 0;
            while (tmpNode != null)
            {
                XElement tmpE = tmpNode as XElement;
                if (tmpE != null)
                {
                    if (tmpE.Name.LocalName == "tblGrid")
                    {
                        // gridCol elements take col1Width, col2Width, col3Width and col4Width in
                        // order.
                        var gridColData = new float[] { this.col1Width, this.col2Width, this.col3Width, this.col4Width };

                        var gridColElements = tmpE.Elements(aNs + "gridCol");
                        for (int i = 0; i < gridColElements.Count();i++)
                        {
                            gridColElements.ElementAt(i).Attribute("w").Value = ((int)gridColData[i]).ToString();
                        }
                    }
                    else if (tmpE.Name.LocalName == "tr")
                    {
                        // Row 0 is the header row (raw1Height, 436976 EMU); each later row is one
                        // slide tall.
                        tmpE.Attribute("h").Value = (rowCounter == 0 ? this.raw1Height : this.raw2Height).ToString();
                        rowCounter++;
                    }
                }
                tmpNode = tmpNode.NextNode;
            }

            // Only the first row's runs are checked; the else-if makes each label swap exactly
            // once in a single pass.
            if (!this.dataReader.IsNewColumnLeft)
            {
                var pathText1 = "./a:graphic/a:graphicData/a:tbl/a:tr";
                var trElement = Util.SelectElementByPath(compareTableStyleElement, pathText1);
                if (trElement == null)
                {
                    return;
                }
            
                var pathText2 = "./a:tc/a:txBody/a:p/a:r/a:t";
                
                var selText1 = Util.SelectElementsByPath(trElement, pathText2);
                foreach (XElement xe in selText1)
                {
                    if (xe.Value == "新文書")
                    {
                        xe.Value = "旧文書";
                    }
                    else if (xe.Value == "旧文書")
                    {
                        xe.Value = "新文書";
                    }
                }
            }
        }
      
        /// <summary>
        /// 根据页的匹配，调整PPTX文件中sldIdLst的顺序
        /// </summary>
        /// <param name="matchingNumList">页匹配的列表</param>
        private void ChangeSlideListOrder(List<string> matchingNumList)
        {
            // 用于更改顺序的sldIdLst元素
            XDocument sldIdLstSrc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, presPartPath);
            // sldIdLst lists every slide of the merged deck, new slides first and then old ones,
            // the order the pair numbers refer to.
            var sldIdLst = sldIdLstSrc.Root.Element(pNs + "sldIdLst");
            var sldids = sldIdLst.Elements();
            if (sldIdLst == null)
            {
                return;
            }

            // 获取原来的页Id
            List<string> orgIdList = new List<string>();
            // orgIdList[k] is the relationship id of merged-deck slide k+1, so a 1-based pair
            // number indexes it after subtracting 1.
            foreach (XElement el in sldIdLst.Elements())
            {
                string rid = el.Attribute(rNs + "id").Value;
                if (rid != null && rid != "")
                    orgIdList.Add(rid);
            }

            // 获取现在的页的Id
            List<string> curIdList = new List<string>();

            // curIdList gets one entry per pair, in pair order, and becomes the new slide order.
            foreach (string tmpMatchingNum in matchingNumList)
            {
                
                int tmpNum1 = int.Parse(tmpMatchingNum.Split(',')[0]);
                int tmpNum2 = int.Parse(tmpMatchingNum.Split(',')[1]);
                // A pair shows on the new slide's page if it has one, otherwise on the old slide's
                // own page; e.g. "-1,4" takes orgIdList[3].
                if (tmpNum1 != -1)
                {
                    curIdList.Add(orgIdList[tmpNum1 - 1]);
                }
                else
                {
                    curIdList.Add(orgIdList[tmpNum2 - 1]);
                }
            }
            List<XElement> matchIdandSldid = new List<XElement>();
            // The first curIdList.Count sldId entries are reused in place with new r:id values,
            // keeping their numeric id attributes; the remaining entries are set aside for
            // removal.
            for (int i = 0; i < sldids.Count(); i++)
            {
                XElement x = sldids.ElementAt(i);
                if (i < curIdList.Count)
                {
                    x.Attribute(rNs + "id").Value = curIdList[i];
                    continue;
                }
                matchIdandSldid.Add(x);
            }

            List<string> unusedIds = new List<string>();
            // Collected before the extra entries are removed: an r:id still listed but absent from
            // curIdList belongs to a slide no pair shows.
            foreach (XElement el in sldIdLst.Elements())
            {
                if(!curIdList.Contains(el.Attribute(rNs + "id").Value))
                {
                    unusedIds.Add(el.Attribute(rNs + "id").Value);
                }
            }

            foreach(XElement el in matchIdandSldid)
            {
                el.Remove();
            }
 
            // For each such id the slide part and its .rels are deleted from cache and file, found
            // through presentation.xml.rels by that Id.
            foreach(string unusedId in unusedIds)
            {
                var presPath = "/ppt/_rels/presentation.xml.rels";
                var presRelXdoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, presPath);
                string xePath = "";
                string slideRelPath = "";
                foreach (XElement xe in presRelXdoc.Root.Elements())
                {
                    // Slide part paths are rebuilt from the target's file name under /ppt/slides.
                    if (xe.Attribute("Id").Value == unusedId)
                    {
                        xePath = string.Format(@"/ppt/slides/{0}", Path.GetFileName(xe.Attribute("Target").Value));
                        slideRelPath = string.Format(@"/ppt/slides/_rels/{0}.rels", Path.GetFileName(xe.Attribute("Target").Value));
                    }
                }
                PPTXmlAccessor.DeleteXmlFromCacheAndFile(this.compareTablePath, xePath);
                PPTXmlAccessor.DeleteXmlFromCacheAndFile(this.compareTablePath, slideRelPath);
                string viewPropsPath = @"/ppt/_rels/viewProps.xml.rels";
                // viewProps may reference the slide too; the matching relationship and the
                // p:sldLst entry using its id are removed.
                if (PackageUtility.IsPartExists(this.compareTablePath, viewPropsPath))
                {
                    XDocument viewprops = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, viewPropsPath);
                    string styleId = "";
                    foreach (XElement xe in viewprops.Root.Elements())
                    {
                        // The viewProps relationship is matched on file name only.
                        if (Path.GetFileName(xe.Attribute("Target").Value) == Path.GetFileName(xePath))
                        {
                            styleId = xe.Attribute("Id").Value;
                            xe.Remove();
                            break;
                        }
                    }
                    PPTXmlAccessor.WriteXDocumentToCache(viewprops, this.compareTablePath, viewPropsPath);
                    string viewpath = @"/ppt/viewProps.xml";
                    var view = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, viewpath);
                    XElement slidelistinview = Util.SelectElementByPath(view.Root, @"//p:sldLst");
                    if (slidelistinview != null)
                    {
                        XElement deletedel = null;
                        foreach (XElement el in slidelistinview.Elements())
                        {
                            if (el.Attribute(rNs + "id").Value == styleId)
                            {
                                deletedel = el;
                            }
                        }
                        if (deletedel != null)
                        {
                            deletedel.Remove();
                        }
                        PPTXmlAccessor.WriteXDocumentToCache(view, this.compareTablePath, viewpath);
                    }
                }
            }
            // presentation.xml is written last, after all slide deletions.
            PPTXmlAccessor.WriteXDocumentToCache(sldIdLstSrc, this.compareTablePath, presPartPath);
        }

        /// <summary>
        /// 获取页中的总文本
        /// </summary>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        private string GetSlideText(XDocument xDoc)
        {
            // Joins all a:t text of the slide without separators, so the same words split
            // differently into runs still give equal strings, and a slide with no text gives an
            // empty string.
            StringBuilder str = new StringBuilder();
            foreach (XElement el in xDoc.Root.Descendants(aNs + "t"))
            {
                str.Append(el.Value);
            }
            return str.ToString();
        }

        /// <summary>
        /// 根据相似度规则，得到匹配页状况
        /// </summary>
        /// <returns></returns>
        private List<string> GetMatchingListOnSimilarity()
        {
            // Returns the "new,old" pairs and also stores them in matchingList. First each new
            // slide gets a text score against every old slide, exact or near-exact text claiming
            // an old slide at once; then text, image, SmartArt and chart scores are combined
            // against MatchRate to pick at most one old slide per new slide; finally only the
            // heaviest increasing chain of matched old slides is kept and the list is sorted.
            List<string> matchingNumList = new List<string>();
            // Old-slide indexes (0-based) already taken by a new slide; -1 is added when every
            // candidate of a new slide was already taken.
            List<double> slidesStatus = new List<double>();
            
            // 文本相似度的结果，每一项对应一个新页
            List<List<double>> results = new List<List<double>>();

            // 各个页之间的SmartArt相似度
            List<List<double>> smartArtSimilaritys = this.CalculateSmartArtSimilarity();
            List<List<double>> chartSimilaritys = this.CalculateGraphSimilarity();
            // 各个页之间的图片相似度

            List<List<double>> picSimilaritys = this.CalculateImageSimilarity();

            List<string> sldPaths = Util.GetAllSlidesPath(this.compareTablePath);
            //获取全部旧页的text
            List<string> orgStr = new List<string>();
            // Old slides' texts are read once here and reused for every new slide.
            for (int orgIndex = 0; orgIndex < this.oldSlideCounts; orgIndex++)
            {
                XDocument xdoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath,
                        sldPaths[orgIndex + this.newSlideCounts]);
                orgStr.Add(GetSlideText(xdoc));
            }

            // 完全相同的旧页序号
            HashSet<int> identicalSlides = new HashSet<int>();

            // 求相似度
            for (int i = 0; i < this.newSlideCounts; i++)
            {
                
                // 获取当前页的总文本
                XDocument xdoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, sldPaths[i]);
                // Same text gathering as GetSlideText, done inline for the new slide.
                StringBuilder currentSlideText = new StringBuilder();
                foreach (XElement el in xdoc.Root.Descendants(aNs + "t"))
                {
                    currentSlideText.Append(el.Value);
                }
                string currentSlideTextStr = currentSlideText.ToString();

                List<double> slideSims = new List<double>();

                // 判定是否已经匹配了相同的元素，则已经匹配了则为0
                bool haveProcessed = false;

                // Once this row has an exact or near-exact match, or the old slide was claimed by
                // an earlier row, the cell is 0.
                for (int j = 0; j < this.oldSlideCounts; j++)
                {
                    // 用字符串完全相等来判定是否为相同的项
                    if (identicalSlides.Contains(j) || haveProcessed)
                    {
                        slideSims.Add(0);
                        continue;
                    }
                    string str = orgStr[j];

                    // Identical text scores 1 and claims the old slide; two slides with no text at
                    // all also count as identical.
                    if (currentSlideTextStr == str)
                    {
                        haveProcessed = true;
                        slideSims.Add(1);
                        identicalSlides.Add(j);
                        continue;
                    }
                    // 利用相似度动态规划算法进行求解
                    StringMatchRateChecker tx = new StringMatchRateChecker(currentSlideTextStr, str);
                    double result = tx.GetMatchRate();
                    slideSims.Add(result);
                    // Above 0.9 the old slide is claimed: smaller scores earlier in this row are
                    // zeroed, column j is zeroed in all earlier rows, and the rest of this row
                    // will be 0.
                    if (result > 0.9)
                    {
                        //寻找坐标小于i,j并将之置为0
                        for (int t = 0; t < slideSims.Count; t++)
                        {
                            if (result > slideSims[t])
                            {
                                slideSims[t] = 0;
                            }
                        }
                        // Earlier rows lose their score for old slide j, so j cannot be picked for
                        // them in the combining step.
                        foreach (List<double> down in results)
                        { 
                            down[j] = 0;
                        }
                        identicalSlides.Add(j);
                        haveProcessed = true;
                    }
                }

                // results gets one row per new slide with oldSlideCounts entries each.
                results.Add(slideSims);
            }
            // 判定是否出错
            if (results.Count != picSimilaritys.Count)
            {
                // Row counts must agree with the image matrix; otherwise null is returned instead
                // of a list.
                return null;
            }

            // 需要对结果进行处理


            //合并文本、图片、SmartArt、图表的相似度
            List<List<double[]>> overallSims = new List<List<double[]>>();
            for (int i = 0; i < results.Count; i++)
            {
                List<double[]> totalSims = new List<double[]>();
                for (int j = 0; j < results[i].Count; j++)
                {
                    // Each cell holds four scores in this order: text, image, SmartArt, chart.
                    double[] sims = new double[4];
                    sims[0] = results[i][j];
                    sims[1] = picSimilaritys[i][j];
                    sims[2] = smartArtSimilaritys[i][j];
                    sims[3] = chartSimilaritys[i][j];
                    totalSims.Add(sims);
                }
                overallSims.Add(totalSims);
            }
            //处理页的值，获取相应的匹配的新、旧页序号集合
            for(int i = 0;i<overallSims.Count;i++)
            {
                // rowMatched marks that this new slide already got an old slide through the all -2
                // branch below.
                bool rowMatched = false;
                Dictionary<int ,double> result = new Dictionary<int, double>();
                for(int j = 0;j<overallSims[i].Count;j++)
                {
                    // cnt counts scores at or above the threshold; num starts at 4 and drops for
                    // each -2, so a kind neither slide has is left out of the ratio, while a -1
                    // stays in num and lowers cnt/num.
                    double cnt = 0;//符合相似度的个数
                    double num = overallSims[i][j].Length;
                    for(int k=0;k<overallSims[i][j].Length;k++)
                    {
                        // MatchRate is a percentage, e.g. 60 gives a threshold of 0.6.
                        if (overallSims[i][j][k] >= dataReader.MatchRate / 100d)
                        {
                            cnt++;
                        }

                        else if (overallSims[i][j][k] == -2)
                        {
                            num--;
                        }
                    }

                    // If every score of the cell is -2, the first such old slide not yet taken is
                    // paired with this new slide directly.
                    if (num == 0 && !rowMatched && !slidesStatus.Contains(j))
                    {
                        matchingNumList.Add(string.Format("{0},{1}", (i + 1).ToString(), (j + 1 + this.newSlideCounts).ToString()));
                        slidesStatus.Add(j);
                        rowMatched = true;
                    }
                    double sim0 = overallSims[i][j][0];
                    // A candidate needs both the share of passing scores and the text score itself
                    // at or above the threshold; e.g. with MatchRate 60, scores [0.8, 0.7, -2, -1]
                    // give num 3 and cnt 2, ratio 0.667, so old slide j becomes a candidate with
                    // weight 2.
                    if (cnt/num >= dataReader.MatchRate / 100d && sim0 >= dataReader.MatchRate / 100d)
                    {
                        result.Add(j, cnt);
                    }
                }
                if (!rowMatched)
                {
                    if (result.Count == 0)
                    {
                        // No candidate: the new slide is listed with -1 as unmatched.
                        matchingNumList.Add(string.Format("{0},{1}", (i + 1).ToString(), "-1"));
                    }
                    else
                    {
                        int index = -1;
                        double max = -1;
                        foreach(KeyValuePair<int, double> keyValue in result)
                        {
                            // Among old slides not yet taken, the candidate with the most passing
                            // scores wins; the first to reach a value keeps it unless the tie test
                            // below prefers another.
                            if (keyValue.Value > max && !slidesStatus.Contains(keyValue.Key))
                            {
                                index = keyValue.Key;
                                max = keyValue.Value;
                            }
                            //出现平局情况
                            else if (keyValue.Value == max && !slidesStatus.Contains(keyValue.Key))
                            {
                                //计算当前最大值和平局者和原来页的符合个数
                                List<int> jpSim = new List<int>();//当前最大值的各项属性中符合相似度验证的序号
                                // On a tie, jpSim lists which scores of the current best are
                                // strictly above the threshold.
                                for (int l = 0; l < overallSims[i][index].Length; l++)
                                {
                                    if (overallSims[i][index][l] > dataReader.MatchRate / 100d)
                                    {
                                        jpSim.Add(l);
                                    }
                                }
                                int tmpcnt = 0;//平局者的各项属性与原来页相似度的符合个数
                                // The tied slide qualifies only if every score it passes is one
                                // the current best also passes; the loop stops at the first that
                                // is not.
                                for (int k = 0; k < overallSims[i][keyValue.Key].Length; k++)
                                {
                                    if (overallSims[i][keyValue.Key][k] >= dataReader.MatchRate / 100d)
                                    {
                                        if (!jpSim.Contains(k))
                                        {
                                            break;
                                        }
                                        tmpcnt++;
                                    }
                                }
                                // The sums over those shared kinds then decide, e.g. best [0.7,
                                // 0.8] against tied [0.9, 0.8] gives 1.5 against 1.7, so the tied
                                // slide takes over.
                                if (tmpcnt == jpSim.Count)
                                {
                                    double inittempSim = 0;
                                    double jptempSim = 0;
                                    //假如符合，且平局者各个值累加比当前最大值大，则替换
                                    foreach (int index1 in jpSim)
                                    {
                                        inittempSim += overallSims[i][index][index1];
                                        jptempSim += overallSims[i][keyValue.Key][index1];
                                    }
                                    if (jptempSim > inittempSim)
                                    {
                                        index = slidesStatus.Contains(keyValue.Key) ? index : keyValue.Key;
                                    }
                                }
                            }
                        }
                        // index is 0-based among old slides; it is shifted by newSlideCounts into
                        // merged-deck numbering, or written as -1 if every candidate was already
                        // taken.
                        matchingNumList.Add(string.Format("{0},{1}", (i + 1).ToString(), (index != -1 ? index + 1 + this.newSlideCounts : index).ToString()));
                        slidesStatus.Add(index);
                    }
                }
            }
            //寻找未被匹配的旧页
            for (int i = 0; i < results[0].Count; i++)
            {
                // Old slides no new slide took are appended as "-1,old" pairs, so every old slide
                // appears in the list with its number.
                if (!slidesStatus.Contains(i)){
                    matchingNumList.Add(string.Format("{0},{1}", -1, i + 1 + this.newSlideCounts));
                }
            }

            // Builds runs of consecutive old numbers in list order, e.g. old numbers 5, 6, 4 give
            // "5,6|4", runs [5,6] and [4]; the string is not empty because every old slide was
            // listed above.
            String tempString = "";
            int lastOldNum = 0;
            foreach(string re in matchingNumList)
            {
                int oldNum = Int32.Parse(re.Split(',')[1]);
                if (oldNum == -1)
				{
					continue;
				}
				
				if (tempString.Length == 0) 
				{
					tempString += oldNum;
					lastOldNum = oldNum;
				}else if ((oldNum==lastOldNum+1))
				{
					tempString += "," + oldNum;
					lastOldNum = oldNum;
				}else
				{
					tempString += "|" + oldNum;
					lastOldNum = oldNum;
				}    
               }
				// Turns "5,6|4" into the jagged array {{5,6},{4}}.
				String[] tempStringArray =tempString.Split('|');
				int[][] tempIntArray= new int[tempStringArray.Length][];

				for (int i = 0; i < tempIntArray.Length; i++)
				{
					 tempIntArray[i] = new int[tempStringArray[i].Split(',').Length];
					 for (int j = 0; j < tempIntArray[i].Length; j++)
					 {
						 tempIntArray[i] [j] = Int32.Parse(tempStringArray[i].Split(',')[j]);
					 }
				}

            // sortedDic maps each run to the later runs whose first number is higher; runs with
            // none get an empty list, and the last run is added with an empty list after the
            // loops.
            SortedDictionary<int, List<int>> sortedDic = new SortedDictionary<int,List<int>>();
			for (int re = 0; re < tempIntArray.Length; re++)
			{
				for (int j = re+1; j < tempIntArray.Length; j++)
				{
					// Only the first number of each run is compared, so a later run counts as a
					// successor when it starts higher.
					if (tempIntArray[re][0] < tempIntArray[j][0])
					{
						if (!sortedDic.Keys.Contains(re))
						{
							List<int> tmpList = new List<int>();
							tmpList.Add(j);
							sortedDic.Add(re, tmpList);
						}else {
							sortedDic[re].Add(j);
						}
					} else if (j == (tempIntArray.Length-1))
					{
						if (!sortedDic.Keys.Contains(re))
						{
							List<int> tmpList = new List<int>();
							sortedDic.Add(re, tmpList);
						}
					}
				}
			}
			sortedDic.Add(tempIntArray.Length - 1, new List<int>());
			List<List<int>> container = new List<List<int>>();
			List<int> routePoint = new List<int>();
			// Every path through increasing runs becomes a chain in container; for runs [5,6] and
			// [4] neither follows the other, so the chains are [0] and [1].
			CombineTheRelatedSequence(sortedDic, sortedDic, container, ref routePoint);
			Dictionary<int, int> sameValueCount = new Dictionary<int, int>();
			// Each chain is weighed by how many old slides its runs hold; the first chain with the
			// largest total wins, e.g. [0] with 2 slides over [1] with 1.
			for(int re=0;re<container.Count;re++)
			{
				int tmpCount = 0;
				foreach (int val in container[re]) {
					tmpCount += tempIntArray[val].Length;
				}
				sameValueCount.Add(re, tmpCount);
			}
			int maxCount = 0;
			int longestChain = -1;

			foreach(KeyValuePair<int,int> keyVal in sameValueCount)
			{
				if(keyVal.Value > maxCount)
				{
					maxCount = keyVal.Value;
					longestChain = keyVal.Key;
				}
			}
			List<int> candidates = container[longestChain];
	    	List<int> newValues = new List<int>() ;
			// Pairs whose old slide lies outside the chosen chain are split: the pair becomes
			// "-1,old" and its new number is saved to be listed again on its own.
			for (int i = 0; i < matchingNumList.Count; i++)
			{
				string tmpStr = matchingNumList[i];
				int newNum = Int32.Parse(tmpStr.Split(',')[0]);
				int oldNum = Int32.Parse(tmpStr.Split(',')[1]);
				if (oldNum != -1)
				{
					int tmpcnt = 0;
					foreach (int runIndex in candidates)
					{
						if (Enumerable.Contains(tempIntArray[runIndex], oldNum))
						{
							tmpcnt = 1;
							break;
						}
					}
					// newNum != -1 keeps already unpaired old slides from being split again.
					if (tmpcnt == 0 && newNum != -1)
					{
						newValues.Add(newNum);
						matchingNumList[i] = "-1" + "," + oldNum;
					}
				}
			}
			int newcount = -1;
			foreach (int val in newValues)
			{
				newcount++;
				// Each split-off new slide is inserted as "new,-1" at its new number plus the
				// count already inserted; e.g. "1,5","2,6","-1,4" gets "3,-1" at index 3.
				matchingNumList.Insert(val+newcount, val+",-1");
			}
			
			// Selection pass on old numbers: for each position holding an old number, the smallest
			// old number from there on is moved up to it, entries with old -1 being skipped as
			// sources; the example becomes "-1,4","1,5","2,6","3,-1".
			for (int i = 0; i < matchingNumList.Count - 1; i++)
			{
				string tmpString1 = matchingNumList[i];
				int val1 = Int32.Parse(tmpString1.Split(',')[1]);
				int maxPlace = i;
				if (val1 != -1)
				{
					for (int j = i + 1; j < matchingNumList.Count; j++)
					{
				
						string tmpString2 = matchingNumList[j];
						int val2 = Int32.Parse(tmpString2.Split(',')[1]);
						if (val2 != -1)
						{
							if (val2 < Int32.Parse(matchingNumList[maxPlace].Split(',')[1]))
							{
								maxPlace = j;
							}
						}
					}
					if (maxPlace != i)
					{
						matchingNumList.Insert(i, matchingNumList[maxPlace]);
						matchingNumList.RemoveAt(maxPlace + 1);
					}
				}
			}
			// The same pass on new numbers runs last, so the order of new slides takes precedence
			// where the two orders disagree; the example list is already in order.
			for (int i = 0; i < matchingNumList.Count - 1; i++)
			{
				string tmpString1 = matchingNumList[i];
				int val1 = Int32.Parse(tmpString1.Split(',')[0]);
				int maxPlace = i;
				if (val1 != -1)
				{
					for (int j = i + 1; j < matchingNumList.Count; j++)
					{
						string tmpString2 = matchingNumList[j];
						int val2 = Int32.Parse(tmpString2.Split(',')[0]);
						if (val2 != -1)
						{
							if (val2 < Int32.Parse(matchingNumList[maxPlace].Split(',')[0]))
							{
								maxPlace = j;
							}
						}
					}
					if (maxPlace != i)
					{
						matchingNumList.Insert(i, matchingNumList[maxPlace]);
						matchingNumList.RemoveAt(maxPlace + 1);
					}
				}
			}

			// Kept in the field for CreateCompareTable's return value; the same list drives the
			// merge in MatchingSlides.
			matchingList =  matchingNumList;
			return matchingNumList;
            }
        
        /// <summary>
        /// 根据新、旧文档的页号生成比较表格
        /// </summary>
        /// <param name="newSlideNum">新文档的页号，-1表示不存在</param>
        /// <param name="oldSlideNum">旧文档的页号，-1表示不存在</param>
        /// <returns>比较表格元素</returns>
        private XElement AddSlideNumberToCompareTable(int newSlideNum, int oldSlideNum)
        {
            // 新文档的列不在左侧时，交换页号
            if (!this.dataReader.IsNewColumnLeft)
            {
                // After the swap the names refer to positions rather than decks: when the new
                // column is on the right, the paragraph labelled 新： receives the old slide's
                // number.
                int tmpNum = newSlideNum;
                newSlideNum = oldSlideNum;
                oldSlideNum = tmpNum;
            }

            // 需要删除的段落
            List<XElement> removeParagraphs = new List<XElement>();
            // Each call parses a fresh copy of the table template from resources, so every slide
            // gets its own element.
            XElement tableElement = XDocument.Parse(Resources.table).Root;
            IEnumerable<XElement> rows = tableElement.Descendants(aNs + "tr");
            // Slide numbers live in the first cell of the second row; a paragraph there is used
            // only if it has at least two a:t runs, the first being the label and the second the
            // number.
            if (rows.Count() > 1)
            {
                IEnumerable<XElement> cells = rows.ElementAt(1).Descendants(aNs + "tc");
                if (cells.Count() > 0)
                {
                    foreach (XElement paragraph in cells.ElementAt(0).Descendants(aNs + "p"))
                    {
                        IEnumerable<XElement> texts = paragraph.Descendants(aNs + "t");
                        if (texts.Count() > 1)
                        {
                            XElement label = texts.ElementAt(0);
                            XElement number = texts.ElementAt(1);
                            // A side given as -1 has its labelled paragraph removed, so a slide
                            // shown alone lists only one number.
                            if (newSlideNum == -1 && label != null && label.Value == "新：")
                            {
                                removeParagraphs.Add(paragraph);
                            }
                            else if (oldSlideNum == -1 && label != null && label.Value == "旧：")
                            {
                                removeParagraphs.Add(paragraph);
                            }
                            else
                            {
                                // 写入页号
                                if (label != null && label.Value == "新：" && number != null)
                                {
                                    number.Value = newSlideNum.ToString();
                                }
                                if (label != null && label.Value == "旧：" && number != null)
                                {
                                    number.Value = oldSlideNum.ToString();
                                }
                            }
                        }
                    }
                }
            }

            // Paragraphs are removed after the scan rather than during it, so the lazy Descendants
            // walk is not disturbed.
            foreach (XElement paragraph in removeParagraphs)
            {
                paragraph.Remove();
            }

            // Column widths, row heights and header labels are applied last.
            this.SetTableStyle(tableElement);
            return tableElement;
        }
        
        /// <summary>
        /// 在页的形状树中第二个节点之后添加比较表格
        /// </summary>
        /// <param name="rootElement">页的根元素</param>
        /// <param name="styleTableElem">样式表格</param>
        private void AddStyleTableToInnerestLayer(XElement rootElement, XElement styleTableElem)
        {
            var pathText = "./p:cSld/p:spTree";
            var selText = Util.SelectElementByPath(rootElement, pathText);
            if (selText == null)
            {
                return;
            }
            // The frame goes right after the second node of spTree, normally nvGrpSpPr and
            // grpSpPr, so it becomes the first shape and sits behind all others; if that node is
            // not an element, nothing is added.
            XElement firstSldWithTbl = selText.FirstNode.NextNode as XElement;
            if (firstSldWithTbl != null)
            {
                firstSldWithTbl.AddAfterSelf(styleTableElem);
            }
        }

        /// <summary>
        /// 用于添加OLE对象依赖文件的保护
        /// </summary>
        private void SetBitMapProtection(IEnumerable<XElement> oldToAdd, string newSlidePath, string oldSlidePath)
        {
            // 保存了所有OLE对象
            Dictionary<string, XElement> oleDictionary = new Dictionary<string, XElement>();

            // Moves OLE objects from an old slide onto a new slide: p:oleObj elements with spid in
            // the given elements are collected by r:id, those whose id number is not above the new
            // slide's highest id get fresh ids on both the element and the copied relationship,
            // and the old slide's VML shapes are merged into the new slide's VML drawing, or its
            // vmlDrawing relationship is added when the new slide had no OLE object.
            foreach (XElement element in oldToAdd)
            {
                IEnumerable<XElement> elements = Util.SelectElementsByPath(element, ".//p:oleObj");
                if (elements.Count() != 0)
                {
                    foreach (XElement xe in elements)
                    {
                        // Only OLE objects with a spid attribute are handled; Dictionary.Add
                        // throws if two of them share an r:id.
                        if (xe.Attribute("spid") != null)
                        {
                            string vid = xe.Attribute(rNs + "id").Value;
                            oleDictionary.Add(vid, xe);
                        }
                    }
                }
            }

            // 没有OLE对象的情况
            if (oleDictionary.Count == 0)
            {
                // Nothing to move when no OLE object was found.
                return;
            }

            // 添加Ole对象的保护机制
            string toChangeRelationShip = string.Format("/ppt/slides/_rels/{0}.rels", Path.GetFileName(newSlidePath));

            XDocument newRelXdoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, toChangeRelationShip);

            XNamespace srcPkgRels = @"http://schemas.openxmlformats.org/package/2006/relationships";

            // 判断新幻灯片中是否有Ole元素
            bool newHasOle = false;
            // 获取最大的Rid值
            int iRId = 0;
            // newHasOle records whether the new slide already links an OLE object; iRId becomes
            // its highest relationship id number.
            foreach (XElement xe in newRelXdoc.Root.Elements(srcPkgRels + "Relationship"))
            {
                if (xe.Attribute("Type").Value == oleFlag)
                {
                    newHasOle = true;
                }
                // Ids are read as rId plus a number; Remove(0, 3) strips the prefix and int.Parse
                // throws on any other form.
                iRId = int.Parse(xe.Attribute("Id").Value.Remove(0, 3)) > iRId
                    ? int.Parse(xe.Attribute("Id").Value.Remove(0, 3))
                    : iRId;
            }

            // 需要重新分配Id的OLE关系
            Dictionary<string, string> newInsertRel = new Dictionary<string, string>();
            foreach (KeyValuePair<string, XElement> keyValue in oleDictionary)
            {
                // Old ids not above the new slide's highest id could clash, so they get the next
                // ids after it, e.g. with rId5 as highest an OLE object rId3 becomes rId6.
                if (int.Parse(keyValue.Key.Remove(0, 3)) <= iRId)
                {
                    newInsertRel.Add(keyValue.Key, string.Format("rId{0}", ++iRId));
                }
            }

            // 回溯源页，获取OLE对象
            string srcRelationShip = string.Format(@"/ppt/slides/_rels/{0}.rels", Path.GetFileName(oldSlidePath));

            XDocument srcRelXdoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, srcRelationShip);
            List<XElement> srcOleRels = new List<XElement>();
            XElement vmlElement = null;

            string vmlDrawingType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/vmlDrawing";

            // 取出源页中的资源文件映射关系
            foreach (XElement xe in srcRelXdoc.Root.Elements())
            {
                // If the old slide has several vmlDrawing relationships, the last one is used.
                if (xe.Attribute("Type").Value == oleFlag)
                {
                    srcOleRels.Add(xe);
                }

                if (xe.Attribute("Type").Value == vmlDrawingType)
                {
                    vmlElement = xe;
                }
            }

            foreach (XElement xe in srcOleRels)
            {
                if (newInsertRel.ContainsKey(xe.Attribute("Id").Value))
                {
                    // The oleObj's r:id and the relationship's Id are changed together, then a
                    // copy of the relationship is added to the new slide's list.
                    oleDictionary[xe.Attribute("Id").Value].Attribute(rNs + "id").Value =
                        newInsertRel[xe.Attribute("Id").Value];
                    xe.Attribute("Id").Value = newInsertRel[xe.Attribute("Id").Value];
                    newRelXdoc.Root.Add(xe);
                }
            }

            // 保存对newSlidePath关系文件的更改
            PPTXmlAccessor.WriteXDocumentToCache(newRelXdoc, this.compareTablePath, toChangeRelationShip);

            // Without OLE on the new slide there is no VML drawing to merge into, so the old
            // slide's vmlDrawing relationship is added under the next id and the method ends.
            if (!newHasOle)
            {
                vmlElement.Attribute("Id").Value = string.Format("rId{0}", ++iRId);
                newRelXdoc.Root.Add(vmlElement);
                return;
            }

            // 解析Drawing文件
            string vmlPath = string.Format("/ppt/drawings/{0}", Path.GetFileName(vmlElement.Attribute("Target").Value));

            // The old slide's VML drawing is read from /ppt/drawings by the target's file name.
            XDocument vmlDoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, vmlPath);

            // 获取新文档中对Drawing中Vml文件的指向
            vmlPath = null;
            // The new slide's VML drawing is located the same way; the last vmlDrawing
            // relationship wins.
            foreach (XElement xe in newRelXdoc.Root.Elements())
            {
                if (xe.Attribute("Type").Value == vmlDrawingType)
                {
                    vmlPath = string.Format("/ppt/drawings/{0}", Path.GetFileName(xe.Attribute("Target").Value));
                }
            }

            // 解析新文档的vml文件
            XDocument newVmlDoc = PPTXmlAccessor.GetXDocumentFromCache(this.compareTablePath, vmlPath);

            // Every v:shape of the old drawing is appended to the new slide's drawing; since they
            // still belong to the old document, Add attaches copies.
            IEnumerable<XElement> vmlShapes = Util.SelectElementsByPath(vmlDoc.Root, @"//v:shape");
            foreach (XElement xe in vmlShapes)
            {
                newVmlDoc.Root.Add(xe);
            }

            PPTXmlAccessor.WriteXDocumentToCache(newVmlDoc, this.compareTablePath, vmlPath);
        }
        #endregion
    }
}
