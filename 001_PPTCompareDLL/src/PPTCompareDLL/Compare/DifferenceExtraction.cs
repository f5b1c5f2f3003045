/*
 * Compares the shapes in the second and third column bands of each slide of a compare-table
 * presentation and writes the results into the slide XML held by PPTXmlAccessor's cache. The
 * constructor finds the customXml part whose root is NewOldCompare and reads the column widths
 * from it. An ExtractingDifference overload then visits each slide. It sorts the slide's sp, pic
 * and graphicFrame shapes by kind into the two bands, using their group-adjusted offsets, and
 * pairs shapes of one kind across the bands. Each pair, or lone shape, goes to a kind-specific
 * DiffStyleSetting whose SetDiffStyle returns a DiffResult, and WriteTextToDiffCell then styles
 * one cell of the template-positioned table with a slide-level result or with all shape results
 * OR'ed together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Packaging;
using System.Text.RegularExpressions;
using System.Xml;
using PPTCompareDLL.Package;
using PPTCompareDLL.Properties;
using PPTCompareDLL.Diff;
using System.Linq;
using PPTCompareDLL.Enum;
using static PPTCompareDLL.Settings.Setting;
using System.IO;

namespace PPTCompareDLL.Compare
{
    /// <summary>
    /// Callers construct it with the public constructor and then call one ExtractingDifference
    /// overload. Every field that affects the comparison is set during construction, so one
    /// instance can run over the whole presentation. dataReader.IsNewColumnLeft decides which
    /// band's element each DiffStyleSetting receives as its first argument.
    /// </summary>
    public class DifferenceExtraction
    {
        /// <summary>
        /// txtFlag, imgFlag and smartArtFlag are PresentationML element local names: sp, pic and
        /// graphicFrame. They serve both to find the enclosing shape of an xfrm and as dictionary
        /// keys.
        /// </summary>
        private const string txtFlag = "sp";
        private const string imgFlag = "pic";
        private const string smartArtFlag = "graphicFrame";
        /// <summary>
        /// graphFlag, tableFlag and tableGraph are dictionary keys only.
        /// AddContentIntoDictionaryByGrouping uses them to split graphicFrame elements into chart,
        /// table and OLE-object groups.
        /// </summary>
        private const string graphFlag = "graphContent";
        private const string tableFlag = "tableContent";
        private const string tableGraph = "tableGraph";

        /// <summary>
        /// Package path passed to every PPTXmlAccessor and PackageUtility call. Slide parts, rels
        /// parts, diagram parts and the customXml part are all read from this one package.
        /// </summary>
        private string compareTablePath;
        private DataReader dataReader;
        /// <summary>
        /// Root element of the NewOldCompare customXml part. It is handed unchanged to every
        /// DiffStyleSetting constructor.
        /// </summary>
        private XmlElement customXml;
        /// <summary>
        /// Holds four integers taken from the customXml root's children: raw1Height and the three
        /// column widths. The column widths define the x ranges that decide which band a shape
        /// belongs to.
        /// </summary>
        private Dictionary<string, int> tblSize;

        /// <summary>
        /// pNs and aNs are used with GetElementsByTagName to collect xfrm elements. rNs qualifies
        /// the r:embed and r:lo attribute lookups.
        /// </summary>
        private string pNs = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private string aNs = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private string rNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private string gNs = "http://schemas.openxmlformats.org/presentationml/2006/ole";

        /// <summary>
        /// picRelType and imageRelType hold the same image relationship type string.
        /// GetImagePathOnPicElement uses the first, for slide rels. GetImageNameOfSmartArtNode uses
        /// the second, for diagram data rels.
        /// </summary>
        private string picRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";
        private string dataRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/diagramData";
        private string layoutRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/diagramLayout";
        private string imageRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";

        /// <summary>
        /// Local names at which the upward walk from an xfrm stops. grpSp is deliberately absent,
        /// so a walk passes through groups to the shape inside them or to the root.
        /// </summary>
        private readonly List<string> contentType = new List<string> { txtFlag, imgFlag, smartArtFlag };
        private List<Dictionary<string, List<XmlElement[]>>> contentMatch = new List<Dictionary<string, List<XmlElement[]>>>();
        /// <summary>
        /// One "left,right" entry per slide position, read only by the parameterless
        /// ExtractingDifference, and only when a slide has no shapes in either band.
        /// </summary>
        private List<string> matchingList;

        /// <summary>
        /// Shared by the public constructor so that compareTablePath is set before the customXml
        /// search, which needs it.
        /// </summary>
        private DifferenceExtraction(string compareTablePath)
        {
            this.compareTablePath = compareTablePath;
        }

        public DifferenceExtraction(string compareTablePath, DataReader dataReader, List<string> matchingList) : this(compareTablePath)
        {
            this.dataReader = dataReader;
            // Probes /customXml/item1.xml, item2.xml and so on in turn. A part that is missing, or
            // whose root has another local name, is reset to null so the loop moves to the next
            // index. The loop ends only when a part rooted at NewOldCompare is found.
            XmlDocument customXmlDoc=null;
            int i = 0;
            while (customXmlDoc == null)
            {
                i++;
                customXmlDoc = PPTXmlAccessor.GetXmlDocumentFromCache(compareTablePath, string.Format("/customXml/item{0}.xml", i));
                if (customXmlDoc!=null)
                {
                    if (customXmlDoc.DocumentElement.LocalName=="NewOldCompare")
                    {
                        break;
                    }
                }
                customXmlDoc = null;
            }
            
            // Past the loop, customXmlDoc is non-null, so DocumentElement is the NewOldCompare
            // root.
            customXml = customXmlDoc.DocumentElement;
            tblSize = new Dictionary<string, int>();
            // Children are read by position: index 0 for the row height, 2, 3 and 4 for the three
            // column widths. Index 1 is not read. int.Parse throws on text that is not an integer.
            tblSize.Add("raw1Height", int.Parse(customXml.ChildNodes[0].InnerText));
            tblSize.Add("col1Width", int.Parse(customXml.ChildNodes[2].InnerText));
            tblSize.Add("col2Width", int.Parse(customXml.ChildNodes[3].InnerText));
            tblSize.Add("col3Width", int.Parse(customXml.ChildNodes[4].InnerText));
            this.matchingList = matchingList;
        }

        /// <summary>
        /// PPT比較
        /// </summary>
        /// <returns></returns>
        public bool  ExtractingDifference(List<string> lstMatching)
        {
            // List-driven comparison. Entry i of lstMatching is a "before,after" pair that belongs
            // to the i-th slide of the package. A slide whose pair has "-1" is marked as added or
            // deleted without shape comparison. Every other slide is compared kind by kind through
            // CompareSlide. The method returns true when any slide was marked or any shape result
            // differs from Same.
            bool hasDiff = false;
            List<string> allSlidesPath = Util.GetAllSlidesPath(compareTablePath);
            int lstMatchingCnt = lstMatching.Count();

            for (int i = 0; i < lstMatchingCnt; i++)
            {
                // Split on the comma yields [before, after]. IsAddOrDelete reads both indexes, so
                // each entry needs at least one comma.
                var arr = lstMatching[i].Split(',');
                // Slides are indexed by the same i as lstMatching, so the package needs at least
                // lstMatchingCnt slides; otherwise the indexer throws ArgumentOutOfRangeException.
                string slide = allSlidesPath[i];
                XmlDocument xmlDoc = PPTXmlAccessor.GetXmlDocumentFromCache(compareTablePath, slide);
                int slideId = i + 1;
                //新規追加のスライド
                //削除となったスライド
                if (IsAddOrDelete(arr, xmlDoc))
                {
                    PPTXmlAccessor.WriteXmlDocumentToCache(xmlDoc, compareTablePath, slide);
                    hasDiff = true;
                    continue;
                }

                // contents[0] holds the shapes whose x falls in the second column band, and
                // contents[1] the shapes in the third.
                Dictionary<string, List<XmlNode>>[] contents = NewAndOldSlideInfo(slide);
                Dictionary<string, List<XmlNode>> oldContents = contents[0];
                Dictionary<string, List<XmlNode>> newContents = contents[1];

                // The third-band dictionary is passed as CompareSlide's first argument, and the
                // second-band dictionary as its second. The |= keeps hasDiff true once any slide
                // has set it.
                hasDiff |= CompareSlide(newContents, oldContents, xmlDoc, slide, slideId);
            }
            return hasDiff;
        }

        /// <summary>
        /// 判断是否为新规幻灯片追加或者被删除的幻灯片
        /// </summary>
        /// <param name="arr">一维数组</param>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        private bool IsAddOrDelete(string[] arr, XmlDocument xmlDoc)
        {
            // Example: "-1,5" gives SlideDelete and "3,-1" gives SlideAdd. For "-1,-1" the second
            // test runs after the first and overwrites it, so the result is SlideAdd.
            bool isAddOrDelete = false;
            string beforePage = arr[0];
            string afterPage = arr[1];
            DiffResult diffResult = DiffResult.Same;

            if (beforePage.Equals("-1"))
            {
                diffResult = DiffResult.SlideDelete;
                isAddOrDelete = true;
            }
            if (afterPage.Equals("-1"))
            {
                diffResult = DiffResult.SlideAdd;
                isAddOrDelete = true;
            }

            // diffKinds is null here. WriteTextToDiffCell reads that list only when the string is
            // not a slide-level result name, and DiffResult.ToString gives the enum member name,
            // which the callee compares against.
            if (diffResult != DiffResult.Same)
            {
                if (dataReader.IsNewColumnLeft)
                {
                    WriteTextToDiffCell(null, xmlDoc, diffResult.ToString());
                }
                else
                {
                    WriteTextToDiffCell(null, xmlDoc, diffResult.ToString());
                }
            }
            return isAddOrDelete;
        }

        /// <summary>
        /// 从新旧幻灯中取得
        /// </summary>
        /// <param name="slide"></param>
        /// <returns></returns>
        private Dictionary<string, List<XmlNode>>[] NewAndOldSlideInfo(string slide)
        {
            // Sorts the slide's shapes into two kind-keyed dictionaries by the x offset of each
            // xfrm. Offsets of grouped shapes are moved back to slide coordinates, but widths are
            // not used. A shape whose x lies outside both bands is dropped.
            Dictionary<string, List<XmlNode>>[] contents = new Dictionary<string, List<XmlNode>>[2];

            Dictionary<string, List<XmlNode>> oldContents = new Dictionary<string, List<XmlNode>>();
            Dictionary<string, List<XmlNode>> newContents = new Dictionary<string, List<XmlNode>>();

            XmlDocument thisSlideXmlDoc = PPTXmlAccessor.GetXmlDocumentFromCache(compareTablePath, slide);
            XmlElement thisSlideXmlDocRoot = thisSlideXmlDoc.DocumentElement;
            // GetElementsByTagName returns every descendant in document order. The a: list covers
            // xfrm elements under spPr and grpSpPr; the p: list covers the xfrm of graphicFrame
            // elements.
            XmlNodeList shapeXfrms = thisSlideXmlDocRoot.GetElementsByTagName("xfrm", aNs);
            XmlNodeList graphicFrameXfrms = thisSlideXmlDocRoot.GetElementsByTagName("xfrm", pNs);

            List<XmlNodeList> xfrmNodeList = new List<XmlNodeList>();
            xfrmNodeList.Add(shapeXfrms);
            xfrmNodeList.Add(graphicFrameXfrms);

            foreach (XmlNodeList xfrms in xfrmNodeList)
            {
                foreach (XmlNode xfrm in xfrms)
                {
                    // The first child of xfrm is taken to be a:off; int.Parse throws if x or y is
                    // missing or not an integer.
                    int absx = int.Parse(xfrm.FirstChild.Attributes["x"].Value);
                    int absy = int.Parse(xfrm.FirstChild.Attributes["y"].Value);
                    // The walk climbs to the nearest sp, pic or graphicFrame. An xfrm with no such
                    // ancestor, such as the grpSpPr/xfrm of a top-level group, ends with a null
                    // target and is skipped.
                    XmlNode targetNode = xfrm.ParentNode;

                    //坐标定位
                    while (targetNode != null && !contentType.Contains(targetNode.LocalName))
                    {
                        targetNode = targetNode.ParentNode;
                    }

                    if (targetNode != null)
                    {
                        if (targetNode.LocalName != smartArtFlag)
                        {
                            // Every grpSp ancestor is visited, innermost first, so a shape nested
                            // two groups deep is shifted twice. The shift is off minus chOff, with
                            // no scaling.
                            for (XmlNode grp = targetNode.ParentNode; grp != null; grp = grp.ParentNode)
                            {
                                if (grp.LocalName == "grpSp")
                                {
                                    // In a group's a:xfrm the children come in the order off, ext,
                                    // chOff, chExt, so ChildNodes[2] is chOff and FirstChild is
                                    // off. Example: a child x of 1200 in a group with chOff.x 1000
                                    // and off.x 3000 becomes 1200 - 1000 + 3000 = 3200.
                                    XmlNode xfrmGrpSp = Util.SelectNodeByXmlPath(grp, "./p:grpSpPr/a:xfrm");
                                    absx -= int.Parse(xfrmGrpSp.ChildNodes[2].Attributes["x"].Value);
                                    absy -= int.Parse(xfrmGrpSp.ChildNodes[2].Attributes["y"].Value);
                                    absx += int.Parse(xfrmGrpSp.FirstChild.Attributes["x"].Value);
                                    absy += int.Parse(xfrmGrpSp.FirstChild.Attributes["y"].Value);
                                }
                            }
                        }
                        else
                        {
                            XmlNode smartArtXfrm = Util.SelectNodeByXmlPath(targetNode, "./p:xfrm");
                            if (smartArtXfrm != null)
                            {
                                absx -= int.Parse(smartArtXfrm.ChildNodes[0].Attributes["x"].Value);
                                absy -= int.Parse(smartArtXfrm.ChildNodes[0].Attributes["y"].Value);
                                absx += int.Parse(smartArtXfrm.FirstChild.Attributes["x"].Value);
                                absy += int.Parse(smartArtXfrm.FirstChild.Attributes["y"].Value);
                            }
                        }

                        // Bands are half-open. With widths 1000, 4000 and 4000, x 2500 lands in
                        // the second band [1000, 5000), x 6000 in the third [5000, 9000), and x
                        // 500 or 9500 in neither, so that shape is not compared.
                        if ((tblSize["col1Width"] <= absx && absx < tblSize["col1Width"] + tblSize["col2Width"]))
                        {
                            AddContentIntoDictionaryByGrouping(oldContents, targetNode);
                        }
                        else if ((tblSize["col1Width"] + tblSize["col2Width"]) <= absx
                            && absx < (tblSize["col1Width"] + tblSize["col2Width"] + tblSize["col3Width"]))
                        {
                            AddContentIntoDictionaryByGrouping(newContents, targetNode);
                        }
                    }

                }
            }
            contents[0] = oldContents;
            contents[1] = newContents;

            return contents;
        }

        /// <summary>
        /// 处理幻灯片
        /// </summary>
        /// <param name="oldContents"></param>
        /// <param name="newContents"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="slide"></param>
        /// <param name="slideId"></param>
        private bool CompareSlide(Dictionary<string, List<XmlNode>> oldContents, Dictionary<string, List<XmlNode>> newContents, XmlDocument xmlDoc, string slide, int slideId)
        {
            // Compares the two kind-keyed dictionaries and records one combined result in the
            // slide's diff cell. Each kind is dispatched once, by the keys of the dictionary
            // passed second, to a Compare method that returns one DiffResult per entry. The slide
            // is written back to the cache and the method returns whether any result differs from
            // Same.
            List<DiffResult> diffResultAll = new List<DiffResult>();

            // A kind found in one column only is compared against an empty list of the other.
            foreach (string kind in newContents.Keys.Union(oldContents.Keys).ToList())
            {
                // The union was copied by ToList before this loop, because adding a key to a
                // dictionary while one of its Keys collections is still being enumerated throws
                // InvalidOperationException.
                if (!oldContents.ContainsKey(kind))
                    oldContents.Add(kind, new List<XmlNode>());
                if (!newContents.ContainsKey(kind))
                    newContents.Add(kind, new List<XmlNode>());
            }

            foreach (var content in newContents)
            {
                // A tableGraph key falls to default, so OLE objects produce no result on this
                // path.
                switch (content.Key)
                {
                    case txtFlag:
                        diffResultAll.AddRange(CompareText(content.Value, oldContents[txtFlag], xmlDoc, slide, slideId));
                        break;
                    case imgFlag:
                        diffResultAll.AddRange(ComparePic(content.Value, oldContents[imgFlag], xmlDoc, slide, slideId));
                        break;
                    case smartArtFlag:
                        diffResultAll.AddRange(CompareSmartArt(content.Value, oldContents[smartArtFlag], xmlDoc, slide, slideId));
                        break;
                    case graphFlag:
                        diffResultAll.AddRange(CompareGrpah(content.Value, oldContents[graphFlag], xmlDoc, slide, slideId));
                        break;
                    case tableFlag:
                        diffResultAll.AddRange(CompareTable(content.Value, oldContents[tableFlag], xmlDoc, slide, slideId));
                        break;
                    default:
                        break;
                }
            }

            // The empty slideResult makes WriteTextToDiffCell OR together all results gathered for
            // the slide. This is done even when no kind was present, in which case the list is
            // empty.
            WriteTextToDiffCell(diffResultAll, xmlDoc, string.Empty);
            PPTXmlAccessor.WriteXmlDocumentToCache(xmlDoc, compareTablePath, slide);
            // The return value reflects shape results only, because the diff-cell styling above
            // returns nothing.
            return diffResultAll.Exists(r => r != DiffResult.Same);
        }

        /// <summary>
        /// テキスト比較を行う
        /// </summary>
        /// <param name="newNodeList"></param>
        /// <param name="oldNodeList"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="slide"></param>
        /// <param name="slideId"></param>
        /// <returns></returns>
        private List<DiffResult> CompareText(List<XmlNode> newNodeList, List<XmlNode> oldNodeList, XmlDocument xmlDoc, string slide, int slideId)
        {
            // Pairs text shapes by cNvPr id. A one-sided id is reported through CheckAddOrDelete
            // only, with no style call. A two-sided id is styled by TextDiffStyleSetting, and its
            // result is whatever SetDiffStyle returns.
            List<DiffResult> diffResultAll = new List<DiffResult>();

            List<string> diffInfo = GetDiffTextInfo(newNodeList, oldNodeList);

            foreach (string str in diffInfo)
            {
                string[] arrDiff = str.Split(',');
                // GetSlideInfoCommon never returns "-1,-1", so at most one side is missing here.
                DiffResult diffResult = CheckAddOrDelete(arrDiff);

                // For one-sided entries only the DiffResult is recorded. The lone shape itself is
                // not passed to any DiffStyleSetting.
                if (diffResult != DiffResult.Same)
                {
                    diffResultAll.Add(diffResult);
                    continue;
                }

                // Both lookups succeed here, because each id in the pair was collected from the
                // same node lists.
                XmlNode newNode = GetNodeById(newNodeList, arrDiff[0]);
                XmlNode oldNode = GetNodeById(oldNodeList, arrDiff[1]);

                TextDiffStyleSetting tdss = null;
                // The constructor's first argument is the node from the list passed first when
                // IsNewColumnLeft is true, and the other node otherwise.
                if (dataReader.IsNewColumnLeft)
                {
                    tdss = new TextDiffStyleSetting(newNode as XmlElement, oldNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }
                else
                {
                    tdss = new TextDiffStyleSetting(oldNode as XmlElement, newNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }

                diffResultAll.Add(tdss.SetDiffStyle());
            }

            return diffResultAll;
        }

        /// <summary>
        /// テキスト比較対象を取得する
        /// </summary>
        /// <param name="newNodeList"></param>
        /// <param name="oldNodeList"></param>
        /// <returns></returns>
        private List<string> GetDiffTextInfo(List<XmlNode> newNodeList, List<XmlNode> oldNodeList)
        {
            // Collects the cNvPr id of each node, in list order, and hands both id lists to
            // GetSlideInfoCommon. Each node must contain a p:cNvPr with an id attribute, or the
            // Attributes access throws.
            List<string> newNodeIds = new List<string>();

            foreach (XmlNode xmlNode in newNodeList)
            {
                string id = Util.SelectNodeByXmlPath(xmlNode, ".//p:cNvPr").Attributes["id"].Value;
                newNodeIds.Add(id);
            }

            List<string> oldNodeIds = new List<string>();
            foreach (XmlNode xmlNode in oldNodeList)
            {
                string id = Util.SelectNodeByXmlPath(xmlNode, ".//p:cNvPr").Attributes["id"].Value;
                oldNodeIds.Add(id);
            }

            return GetSlideInfoCommon(newNodeIds, oldNodeIds);
        }

        /// <summary>
        /// 画像比較を行う
        /// </summary>
        /// <param name="newNodeList"></param>
        /// <param name="oldNodeList"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="slide"></param>
        /// <param name="slideId"></param>
        /// <returns></returns>
        private List<DiffResult> ComparePic(List<XmlNode> newNodeList, List<XmlNode> oldNodeList, XmlDocument xmlDoc, string slide, int slideId)
        {
            List<DiffResult> diffResultAll = new List<DiffResult>();

            // Pictures pair by cNvPr name through GetDiffImgInfo. If two pictures on one side
            // share a name, the union yields one entry and GetNodeByName returns the first, so the
            // other gets no result.
            List<string> diffInfo = GetDiffImgInfo(newNodeList, oldNodeList);

            foreach (string str in diffInfo)
            {
                string[] arrDiff = str.Split(',');
                DiffResult diffResult = CheckAddOrDelete(arrDiff);

                if (diffResult != DiffResult.Same)
                {
                    diffResultAll.Add(diffResult);
                    continue;
                }

                XmlNode newNode = GetNodeByName(newNodeList, arrDiff[0]);
                XmlNode oldNode = GetNodeByName(oldNodeList, arrDiff[1]);

                ImageDiffStyleSetting imgSetting = null;
                if (dataReader.IsNewColumnLeft)
                {
                    imgSetting = new ImageDiffStyleSetting(newNode as XmlElement, oldNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }
                else
                {
                    imgSetting = new ImageDiffStyleSetting(oldNode as XmlElement, newNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }

                diffResultAll.Add(imgSetting.SetDiffStyle());
            }

            return diffResultAll;
        }

        /// <summary>
        /// 画像比較対象を取得する
        /// </summary>
        /// <param name="newNodeList"></param>
        /// <param name="oldNodeList"></param>
        /// <returns></returns>
        private List<string> GetDiffImgInfo(List<XmlNode> newNodeList, List<XmlNode> oldNodeList)
        {
            // Same as GetDiffTextInfo but keyed by the cNvPr name attribute. Charts, SmartArt and
            // tables reuse it as well as pictures.
            List<string> newNodeNames = new List<string>();

            foreach (XmlNode xmlNode in newNodeList)
            {
                string name = Util.SelectNodeByXmlPath(xmlNode, ".//p:cNvPr").Attributes["name"].Value;
                newNodeNames.Add(name);
            }

            List<string> oldNodeNames = new List<string>();
            foreach (XmlNode xmlNode in oldNodeList)
            {
                string name = Util.SelectNodeByXmlPath(xmlNode, ".//p:cNvPr").Attributes["name"].Value;
                oldNodeNames.Add(name);
            }

            return GetSlideInfoCommon(newNodeNames, oldNodeNames);
        }

        /// <summary>
        /// グラフ比較を行う
        /// </summary>
        /// <param name="newNodeList"></param>
        /// <param name="oldNodeList"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="slide"></param>
        /// <param name="slideId"></param>
        /// <returns></returns>
        private List<DiffResult> CompareGrpah(List<XmlNode> newNodeList, List<XmlNode> oldNodeList, XmlDocument xmlDoc, string slide, int slideId)
        {
            List<DiffResult> diffResultAll = new List<DiffResult>();

            // Charts are paired by cNvPr name through the picture helper, with
            // GraphDiffStyleSetting doing the comparison.
            List<string> diffInfo = GetDiffImgInfo(newNodeList, oldNodeList);

            foreach (string str in diffInfo)
            {
                string[] arrDiff = str.Split(',');
                DiffResult diffResult = CheckAddOrDelete(arrDiff);

                if (diffResult != DiffResult.Same)
                {
                    diffResultAll.Add(diffResult);
                    continue;
                }

                XmlNode newNode = GetNodeByName(newNodeList, arrDiff[0]);
                XmlNode oldNode = GetNodeByName(oldNodeList, arrDiff[1]);

                GraphDiffStyleSetting graphSetting = null;
                if (dataReader.IsNewColumnLeft)
                {
                    graphSetting = new GraphDiffStyleSetting(newNode as XmlElement, oldNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }
                else
                {
                    graphSetting = new GraphDiffStyleSetting(oldNode as XmlElement, newNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }

                diffResultAll.Add(graphSetting.SetDiffStyle());
            }

            return diffResultAll;
        }

        /// <summary>
        /// SmartArt比較を行う
        /// </summary>
        /// <param name="newNodeList"></param>
        /// <param name="oldNodeList"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="slide"></param>
        /// <param name="slideId"></param>
        /// <returns></returns>
        private List<DiffResult> CompareSmartArt(List<XmlNode> newNodeList, List<XmlNode> oldNodeList, XmlDocument xmlDoc, string slide, int slideId)
        {
            List<DiffResult> diffResultAll = new List<DiffResult>();

            // SmartArt frames are paired by cNvPr name. The same add and delete handling as the
            // picture path applies.
            List<string> diffInfo = GetDiffImgInfo(newNodeList, oldNodeList);

            foreach (string str in diffInfo)
            {
                string[] arrDiff = str.Split(',');
                DiffResult diffResult = CheckAddOrDelete(arrDiff);

                if (diffResult != DiffResult.Same)
                {
                    diffResultAll.Add(diffResult);
                    continue;
                }

                XmlNode newNode = GetNodeByName(newNodeList, arrDiff[0]);
                XmlNode oldNode = GetNodeByName(oldNodeList, arrDiff[1]);

                SmartArtDiffStyleSetting smartArtSetting = null;
                if (dataReader.IsNewColumnLeft)
                {
                    smartArtSetting = new SmartArtDiffStyleSetting(newNode as XmlElement, oldNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }
                else
                {
                    smartArtSetting = new SmartArtDiffStyleSetting(oldNode as XmlElement, newNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }

                diffResultAll.Add(smartArtSetting.SetDiffStyle());
            }

            return diffResultAll;
        }

        /// <summary>
        /// 表格比较
        /// </summary>
        /// <param name="newNodeList"></param>
        /// <param name="oldNodeList"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="slide"></param>
        /// <param name="slideId"></param>
        /// <returns></returns>
        private List<DiffResult> CompareTable(List<XmlNode> newNodeList, List<XmlNode> oldNodeList, XmlDocument xmlDoc, string slide, int slideId)
        {
            List<DiffResult> diffResultAll = new List<DiffResult>();

            // Tables are paired by cNvPr name. A name present on one side only yields Add or
            // Delete without styling.
            List<string> diffInfo = GetDiffImgInfo(newNodeList, oldNodeList);
            foreach (string str in diffInfo)
            {
                string[] arrDiff = str.Split(',');
                DiffResult diffResult = CheckAddOrDelete(arrDiff);

                if (diffResult != DiffResult.Same)
                {
                    diffResultAll.Add(diffResult);
                    continue;
                }

                XmlNode newNode = GetNodeByName(newNodeList, arrDiff[0]);
                XmlNode oldNode = GetNodeByName(oldNodeList, arrDiff[1]);

                TableDiffStyleSetting tableSetting = null;
                if (dataReader.IsNewColumnLeft)
                {
                    tableSetting = new TableDiffStyleSetting(newNode as XmlElement, oldNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }
                else
                {
                    tableSetting = new TableDiffStyleSetting(oldNode as XmlElement, newNode as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                }

                diffResultAll.Add(tableSetting.SetDiffStyle());
            }

            return diffResultAll;
        }

        /// <summary>
        /// 对比内容整理，双方的ID加入，但是元素为-1时候，不存在元素
        /// 每个ID之间用逗号相连，每行各自独立追加到返回值里面
        /// </summary>
        /// <param name="newList"></param>
        /// <param name="oldList"></param>
        /// <returns></returns>
        private List<string> GetSlideInfoCommon(List<string> newList, List<string> oldList)
        {
            // Builds one "left,right" string per distinct key, with "-1" marking the side where
            // the key is absent. Sort uses the default string comparer, not numeric order.
            // Example: new {"2","5"} and old {"5","10"} give "-1,10", "2,-1", "5,5", because "10"
            // sorts before "2".
            List<string> allIdUnion = new List<string>();

            allIdUnion = newList.Union(oldList).ToList();
            allIdUnion.Sort();

            List<string> ret = new List<string>();
            for (int i = 0; i < allIdUnion.Count; i++)
            {
                string left = string.Empty;
                // Contains is a linear search, so the method costs O(n²) in the number of keys.
                // Duplicates in one input list collapse into a single output line.
                if (newList.Contains(allIdUnion[i]))
                {
                    left = allIdUnion[i];
                }
                else
                {
                    left = "-1";
                }
                string right = string.Empty;
                if (oldList.Contains(allIdUnion[i]))
                {
                    right = allIdUnion[i];
                }
                else
                {
                    right = "-1";
                }

                ret.Add(left + "," + right);
            }

            return ret;
        }

        /// <summary>
        /// 判定新規もしくは削除かのチェック
        /// </summary>
        /// <param name="arrDiff"></param>
        /// <returns></returns>
        private DiffResult CheckAddOrDelete(string[] arrDiff)
        {
            // Translates a missing side into Add or Delete depending on which band is the new one.
            // Example with IsNewColumnLeft true: "-1,7" gives Delete and "7,-1" gives Add. With it
            // false the two swap. When neither side is "-1" the result stays Same.
            DiffResult result = DiffResult.Same;
            if (arrDiff[0] == "-1")
            {
                if (dataReader.IsNewColumnLeft)
                {
                    result = DiffResult.Delete;
                }
                else
                {
                    result = DiffResult.Add;
                }
            }
            // This test runs after the first, so if both sides were "-1" the second side's verdict
            // would win.
            if (arrDiff[1] == "-1")
            {
                if (dataReader.IsNewColumnLeft)
                {
                    result = DiffResult.Add;
                }
                else
                {
                    result = DiffResult.Delete;
                }
            }

            return result;
        }

        /// <summary>
        /// 依照毫无重复的唯一名称获取元素
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private XmlNode GetNodeByName(List<XmlNode> nodeList, string name)
        {
            // Linear search for the first node whose cNvPr name equals name exactly (ordinal,
            // case-sensitive). Returns null when none matches. Every node must contain a p:cNvPr
            // with a name attribute.
            XmlNode ret = null;
            foreach (XmlNode n in nodeList)
            {
                XmlNode nameRoot = Util.SelectNodeByXmlPath(n, ".//p:cNvPr");
                string nName = nameRoot.Attributes["name"].Value;
                if (nName.Equals(name))
                {
                    ret = n;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 依照毫无重复的唯一ID获取元素
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private XmlNode GetNodeById(List<XmlNode> nodeList, string id)
        {
            // Like GetNodeByName but compares the cNvPr id attribute as a string, so "07" and "7"
            // do not match.
            XmlNode ret = null;
            foreach (XmlNode n in nodeList)
            {
                XmlNode nameRoot = Util.SelectNodeByXmlPath(n, ".//p:cNvPr");
                string idVal = nameRoot.Attributes["id"].Value;
                if (idVal.Equals(id))
                {
                    ret = n;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取该图片所处于的哪一个大方框，左，两层中间，右。index=0,1,2
        /// </summary>
        /// <param name="rc"></param>
        /// <param name="col1W"></param>
        /// <param name="col2W"></param>
        /// <param name="col3W"></param>
        /// <returns></returns>
        private ColPos GetColPos(Rectangle rc, int col1W, int col2W, int col3W)
        {
            // colW1, colW2 and colW3 are the cumulative right edges of the three columns.
            // ColPos.Left means the second column and ColPos.Right the third.
            int colW1 = col1W;
            int colW2 = col1W + col2W;
            int colW3 = colW2 + col3W;
            // A rectangle that ends before the second column or starts after the third column is
            // outside the compared area. Rectangle.Right is X plus Width.
            if (rc.Right < colW1 || rc.Left > colW3)
            {
                return ColPos.Other;
            }
            else
            {
                // A frame at or above and left of the slide origin, such as one whose xfrm had no
                // a:off and stayed at 0,0, is excluded.
                if (rc.Left <= 0 && rc.Top <= 0)
                {
                    return ColPos.Other;
                }
                // Band membership is decided by the horizontal centre. Example with widths 1000,
                // 4000 and 4000: X 800 and Width 600 give cx 1100, which is in [1000, 5000], so
                // Left. A centre exactly on 5000 matches the first test and is Left.
                int cx = rc.Left + rc.Width / 2;
                // 如果x在左列上
                if (cx >= colW1 && cx <= colW2)
                {
                    return ColPos.Left;
                }
                else if (cx >= colW2 && cx <= colW3)
                {
                    return ColPos.Right;
                }
                else
                {
                    // A centre outside both bands is clamped to the nearer one. Example: X 8500
                    // and Width 2000 pass the overlap test, but cx 9500 is beyond 9000, so Right.
                    if (colW1 > cx)
                    {
                        return ColPos.Left;
                    }
                    else
                    {
                        return ColPos.Right;
                    }
                }
            }
        }

        /// <summary>
        /// 获取rectangle包含的xywh信息
        /// </summary>
        /// <param name="xfrmElem"></param>
        /// <returns></returns>
        public static Rectangle GetFrameRect(XmlElement xfrmElem)
        {
            // Reads a:off into X and Y and a:ext into Width and Height, matching children by local
            // name, so their order does not matter. A missing child leaves its fields at zero;
            // int.Parse throws on a missing or non-integer attribute of a present child.
            Rectangle ret = Rectangle.Empty;
            foreach (XmlNode child in xfrmElem.ChildNodes)
            {
                var e = child as XmlElement;
                if (e != null)
                {
                    if (e.LocalName == "off")
                    {
                        ret.X = int.Parse(e.GetAttribute("x"));
                        ret.Y = int.Parse(e.GetAttribute("y"));
                    }
                    else if (e.LocalName == "ext")
                    {
                        ret.Width = int.Parse(e.GetAttribute("cx"));
                        ret.Height = int.Parse(e.GetAttribute("cy"));
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// 计算出自己图形和Group化的图形的 比率，X的比率和Y的比率
        /// </summary>
        /// <param name="xfrmOfGrpSp"></param>
        /// <param name="wRate"></param>
        /// <param name="hRate"></param>
        public static void GetSizeRate(XmlNode xfrmOfGrpSp, out double wRate, out double hRate)
        {
            // 自分の図形とGroup化の図形の
            // X、Y方向のサイズの比率を計算
            wRate = hRate = 1.0d;
            // ChildNodes[1] is the group's ext and ChildNodes[3] its chExt, so each rate is
            // rendered size over child-space size. Example: ext.cx 2000 and chExt.cx 1000 give
            // wRate 2.0. A zero chExt leaves the rate at 1.0 instead of dividing by zero.
            double grWGrp = double.Parse(xfrmOfGrpSp.ChildNodes[1].Attributes["cx"].Value);
            double grWChild = double.Parse(xfrmOfGrpSp.ChildNodes[3].Attributes["cx"].Value);
            if (grWChild != 0)
            {
                wRate = grWGrp / grWChild;
            }
            double grHGrp = double.Parse(xfrmOfGrpSp.ChildNodes[1].Attributes["cy"].Value);
            double grHChild = double.Parse(xfrmOfGrpSp.ChildNodes[3].Attributes["cy"].Value);
            if (grHChild != 0)
            {
                hRate = grHGrp / grHChild;
            }
        }


        /// <summary>
        /// 判断该节点（元素）是否为备用空间
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool IsFallbackChild(XmlNode node)
        {
            // 親階層にFallback要素がある場合はtrue
            for (XmlNode pn = node.ParentNode; pn != null; pn = pn.ParentNode)
            {
                // The check is by local name only, so any ancestor element called Fallback, such
                // as mc:Fallback in markup-compatibility content, counts. Shapes in such a branch
                // duplicate the mc:Choice content and are not collected.
                if (pn.LocalName == "Fallback")
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Compares every slide without a matching list. Shapes are placed in ContentsCol1 or
        /// ContentsCol2 by ColPos. A slide with shapes in only one band has each shape styled
        /// alone, gets a slide-level mark and sets the return flag. A slide with shapes in both
        /// bands pairs them per kind with kind-specific rules and sets the flag when any result
        /// differs from Same. A slide with no shapes falls back to matchingList.
        /// </summary>
        public bool ExtractingDifference()
        {
            bool isExtrated = false;
            List<string> allSlidesPath = Util.GetAllSlidesPath(compareTablePath);
            // slidesIndex is the zero-based position used for matchingList, and slideId is the
            // one-based number passed to each DiffStyleSetting; both advance once per slide.
            int slidesIndex = -1;
            int slideId = 0;
            foreach (string slide in allSlidesPath)
            {
                slideId++;
                slidesIndex++;
                Dictionary<string, List<XmlNode>> ContentsCol1 = new Dictionary<string, List<XmlNode>>();
                Dictionary<string, List<XmlNode>> ContentsCol2 = new Dictionary<string, List<XmlNode>>();
                XmlDocument xmlDoc = PPTXmlAccessor.GetXmlDocumentFromCache(compareTablePath, slide);
                XmlElement xmlRoot = xmlDoc.DocumentElement;
                // Same xfrm collection as NewAndOldSlideInfo, but here the full frame rectangle is
                // used and groups also scale it.
                XmlNodeList shapeXfrms = xmlRoot.GetElementsByTagName("xfrm", aNs);
                XmlNodeList graphicFrameXfrms = xmlRoot.GetElementsByTagName("xfrm", pNs);
                List<XmlNodeList> xfrmNodeList = new List<XmlNodeList>();
                xfrmNodeList.Add(shapeXfrms);
                xfrmNodeList.Add(graphicFrameXfrms);
                foreach (var xfrms in xfrmNodeList)
                {
                    foreach (XmlNode xfrm in xfrms)
                    {
                        Rectangle absRc = GetFrameRect(xfrm as XmlElement);
                        // fallback内ならスキップ
                        if (IsFallbackChild(xfrm))
                        {
                            continue;
                        }
                        XmlNode parent = xfrm.ParentNode;
                        // The climb stops at sp, pic or graphicFrame. A group's own grpSpPr/xfrm
                        // has no such ancestor and is dropped by the null test.
                        while (parent != null && !contentType.Contains(parent.LocalName))
                        {
                            parent = parent.ParentNode;
                        }
                        if (parent != null)
                        {
                            // グループ化された図形の途中のSPにも関わらず,
                            // グループ全体の座標での変更判定を使用しないと
                            // 正しい行に図形をプロットするのが不可能
                            // 勿論、元位置は記録して再描画のとき影響を出さないように
                            // する
                            for (XmlNode pn = parent.ParentNode; pn != null; pn = pn.ParentNode)
                            {
                                // Groups are applied innermost first, each one mapping the
                                // rectangle from its child space to its parent's space. Example:
                                // group off 5000, ext 2000, chOff 0, chExt 1000, so wRate is 2; a
                                // child at X 200 and Width 100 becomes X (200 - 0) * 2 + 5000 =
                                // 5400 and Width 200. Each cast to int truncates.
                                if (pn.LocalName == "grpSp")
                                {
                                    XmlNode pnXfrm = Util.SelectNodeByXmlPath(pn, "./p:grpSpPr/a:xfrm");
                                    double wRate, hRate;
                                    GetSizeRate(pnXfrm, out wRate, out hRate);
                                    absRc.X = (int)((absRc.X - int.Parse(pnXfrm.ChildNodes[2].Attributes["x"].Value)) * wRate);
                                    absRc.Y = (int)((absRc.Y - int.Parse(pnXfrm.ChildNodes[2].Attributes["y"].Value)) * hRate);
                                    absRc.X += int.Parse(pnXfrm.FirstChild.Attributes["x"].Value);
                                    absRc.Y += int.Parse(pnXfrm.FirstChild.Attributes["y"].Value);
                                    absRc.Width = (int)(absRc.Width * wRate);
                                    absRc.Height = (int)(absRc.Height * hRate);
                                }
                            }
                            // この図形がどの行に所属するか調査
                            ColPos cp = GetColPos(absRc, tblSize["col1Width"], tblSize["col2Width"], tblSize["col3Width"]);
                            // ColPos.Other shapes are not added to either dictionary, so they take
                            // part in no comparison.
                            if (cp == ColPos.Left)
                            {
                                AddContentIntoDictionaryByGrouping(ContentsCol1, parent);
                            }
                            else if (cp == ColPos.Right)
                            {
                                AddContentIntoDictionaryByGrouping(ContentsCol2, parent);
                            }
                        }
                    }
                }

                // 文書1と文書2の差分割り出し
                Dictionary<string, List<XmlElement[]>> contentMatch = new Dictionary<string, List<XmlElement[]>>();
                List<DiffResult> diffInfoAll = new List<DiffResult>();
                // Col2 alone has shapes. Each shape is styled with a null partner and its result
                // is discarded, because the slide-level mark written after the loop replaces a
                // per-shape summary.
                if (ContentsCol1.Count == 0 && ContentsCol2.Count != 0)
                {
                    // 文書2しか存在しない
                    isExtrated = true;
                    foreach (var kvp in ContentsCol2)
                    {
                        if (kvp.Key == txtFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                TextDiffStyleSetting tdss = null;
                                // Throughout this method the constructor's first argument is the
                                // Col1 element when IsNewColumnLeft is true and the Col2 element
                                // when it is false. Here the Col1 element is null.
                                if (dataReader.IsNewColumnLeft)
                                    tdss = new TextDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    tdss = new TextDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                tdss.SetDiffStyle();
                            }
                        }
                        if (kvp.Key == tableFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                TableDiffStyleSetting tablettss = null;
                                if (dataReader.IsNewColumnLeft)
                                    tablettss = new TableDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    tablettss = new TableDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                tablettss.SetDiffStyle();
                            }
                        }
                        if (kvp.Key == imgFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                ImageDiffStyleSetting imagetss = null;
                                if (dataReader.IsNewColumnLeft)
                                    imagetss = new ImageDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    imagetss = new ImageDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                imagetss.SetDiffStyle();
                            }
                        }
                        if (kvp.Key == smartArtFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                SmartArtDiffStyleSetting smartArttss = null;
                                if (dataReader.IsNewColumnLeft)
                                    smartArttss = new SmartArtDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    smartArttss = new SmartArtDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                smartArttss.SetDiffStyle();
                            }
                        }
                        if (kvp.Key == graphFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                GraphDiffStyleSetting graphtss = null;
                                if (dataReader.IsNewColumnLeft)
                                    graphtss = new GraphDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    graphtss = new GraphDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                graphtss.SetDiffStyle();
                            }

                        }
                        if (kvp.Key == tableGraph)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                AbstractDiffStyleSetting tableGraph = null;
                                if (dataReader.IsNewColumnLeft)
                                    tableGraph = new ImageDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    tableGraph = new ImageDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                tableGraph.SetDiffStyle();
                            }

                        }

                    }
                    // Col1 empty is SlideDelete when the new column is left and SlideAdd
                    // otherwise. The Col1-only branch below and the matchingList branch use the
                    // mirror mapping.
                    if (dataReader.IsNewColumnLeft)
                        WriteTextToDiffCell(null, xmlDoc, DiffResult.SlideDelete.ToString());
                    else
                        WriteTextToDiffCell(null, xmlDoc, DiffResult.SlideAdd.ToString());
                }
                else if (ContentsCol2.Count == 0 && ContentsCol1.Count != 0)
                {
                    // 文書1しか存在しない
                    isExtrated = true;
                    // Col1 alone has shapes. This mirrors the Col2-only branch, with the lone
                    // element moved to the other constructor argument.
                    foreach (var kvp in ContentsCol1)
                    {
                        if (kvp.Key == txtFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                TextDiffStyleSetting tdss = null;
                                if (dataReader.IsNewColumnLeft)
                                    tdss = new TextDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    tdss = new TextDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                tdss.SetDiffStyle();
                            }
                        }
                        if (kvp.Key == tableFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                TableDiffStyleSetting tablettss = null;
                                if (dataReader.IsNewColumnLeft)
                                    tablettss = new TableDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    tablettss = new TableDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                tablettss.SetDiffStyle();
                            }
                        }
                        if (kvp.Key == imgFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                ImageDiffStyleSetting imagetss = null;
                                if (dataReader.IsNewColumnLeft)
                                    imagetss = new ImageDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    imagetss = new ImageDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                imagetss.SetDiffStyle();
                            }
                        }
                        if (kvp.Key == smartArtFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                SmartArtDiffStyleSetting smartArttss = null;
                                if (dataReader.IsNewColumnLeft)
                                    smartArttss = new SmartArtDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    smartArttss = new SmartArtDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                smartArttss.SetDiffStyle();
                            }
                        }
                        if (kvp.Key == graphFlag)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                GraphDiffStyleSetting graphtss = null;
                                if (dataReader.IsNewColumnLeft)
                                    graphtss = new GraphDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    graphtss = new GraphDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                graphtss.SetDiffStyle();
                            }
                        }
                        if (kvp.Key == tableGraph)
                        {
                            foreach (XmlNode node in kvp.Value)
                            {
                                AbstractDiffStyleSetting tableGraph = null;
                                if (dataReader.IsNewColumnLeft)
                                    tableGraph = new ImageDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    tableGraph = new ImageDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                tableGraph.SetDiffStyle();
                            }
                        }

                    }
                    // The mirror of the Col2-only mark: Col2 empty is SlideAdd when the new column
                    // is left and SlideDelete otherwise.
                    if (dataReader.IsNewColumnLeft)
                        WriteTextToDiffCell(null, xmlDoc, DiffResult.SlideAdd.ToString());
                    else
                        WriteTextToDiffCell(null, xmlDoc, DiffResult.SlideDelete.ToString());
                }
                else
                {
                    // 文書1にも文書2にも存在する
                    if (ContentsCol1.Count == 0 && ContentsCol2.Count == 0)
                    {
                        // Reached when neither band holds a shape, so nothing on the slide shows
                        // whether it was added or removed and matchingList decides. When the list
                        // is too short for this slide position the slide is left as it is, and
                        // continue also skips the cache write at the end of the loop body.
                        if (slidesIndex >= matchingList.Count)
                        {
                            continue;
                        }
                        string lst = matchingList[slidesIndex];
                        // A "-1" in the first part is treated like an empty Col1, and one in the
                        // second part like an empty Col2. Example: "4,-1" with IsNewColumnLeft
                        // true gives SlideAdd. The first part is tested first.
                        if (lst.Contains("-1"))
                        {
                            isExtrated = true;
                            if (lst.Split(',')[0] == "-1" && dataReader.IsNewColumnLeft)
                                WriteTextToDiffCell(null, xmlDoc, DiffResult.SlideDelete.ToString());
                            else if (lst.Split(',')[0] == "-1" && !dataReader.IsNewColumnLeft)
                                WriteTextToDiffCell(null, xmlDoc, DiffResult.SlideAdd.ToString());
                            else if (lst.Split(',')[1] == "-1" && dataReader.IsNewColumnLeft)
                                WriteTextToDiffCell(null, xmlDoc, DiffResult.SlideAdd.ToString());
                            else if (lst.Split(',')[1] == "-1" && !dataReader.IsNewColumnLeft)
                                WriteTextToDiffCell(null, xmlDoc, DiffResult.SlideDelete.ToString());
                        }
                        // Neither band holds a shape, so there is nothing further to compare. This
                        // continue also bypasses WriteXmlDocumentToCache for the slide.
                        continue;
                    }

                    // Records each kind already handled against Col2 in the Col1 loop. The Col2
                    // loop afterwards styles only kinds Col1 did not contain.
                    List<string> toSkipVisitCol2 = new List<string>();

                    // 开始注册同一页中的各个元素的ID和坐标
                    foreach (var kvp in ContentsCol1)
                    {
                        if (kvp.Key == txtFlag)
                        {
                            // Text shapes split into two groups by cNvPr name. Names containing a
                            // skipString fragment are matched by text similarity alone. All other
                            // names are matched by trimmed name, then rate, distance and area.
                            if (ContentsCol2.Keys.Contains(txtFlag))
                            {
                                List<XmlElement[]> lstPair = new List<XmlElement[]>();
                                List<XmlNode> iteratedTextInCol2Ordered = new List<XmlNode>();
                                // 为文本匹配而存在的尝试 以textbox为基准
                                Dictionary<XmlNode, string> newTextbox = new Dictionary<XmlNode, string>();
                                Dictionary<XmlNode, string> oldTextbox = new Dictionary<XmlNode, string>();
                                // The fragments are matched with Contains, so a name that only
                                // includes one, such as a fragment plus a number, still counts.
                                List<string> skipString = new List<string>() { "タイトル", "サブタイトル", "テキスト ボックス", "コンテンツ プレースホルダ" };//不需要进行拼合的文本对象
                                foreach (XmlNode node in kvp.Value)
                                {
                                    XmlNode nodeOfNoDescribeCheck = Util.SelectNodeByXmlPath(node, ".//p:cNvPr");
                                    int cnt = 0;
                                    foreach (var item in skipString)
                                    {
                                        if (nodeOfNoDescribeCheck.Attributes["name"].Value.Contains(item) == true)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            cnt++;
                                        }
                                    }
                                    // cnt reaches skipString.Count only when the inner loop never
                                    // hit break, that is, when the name contains none of the
                                    // fragments. Only such shapes enter newTextbox.
                                    if (cnt == skipString.Count)
                                    {
                                        // The stored value is the name minus its last two
                                        // characters, so every such name must be at least two
                                        // characters long or Remove throws. Example: "Arrow 12"
                                        // becomes "Arrow " with a trailing space, while "Rectangle
                                        // 3" becomes "Rectangle".
                                        newTextbox.Add(node, nodeOfNoDescribeCheck.Attributes["name"].Value.Remove(nodeOfNoDescribeCheck.Attributes["name"].Value.Length - 2));
                                    }
                                }
                                // Despite its name, this list holds the Col1 text shapes whose
                                // names do contain a skipString fragment, since those were kept
                                // out of newTextbox.
                                List<XmlNode> remainingTextApartFromTitleSubtitleTextbox = new List<XmlNode>();

                                foreach (var node in kvp.Value)
                                {
                                    if (!newTextbox.ContainsKey(node))
                                    {
                                        remainingTextApartFromTitleSubtitleTextbox.Add(node);
                                    }
                                }


                                foreach (var node in ContentsCol2[txtFlag])
                                {
                                    XmlNode nodeOfNoDescribeCheck = Util.SelectNodeByXmlPath(node, ".//p:cNvPr");
                                    int cnt = 0;
                                    foreach (var item in skipString)
                                    {
                                        if (nodeOfNoDescribeCheck.Attributes["name"].Value.Contains(item) == true)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            cnt++;
                                        }
                                    }
                                    if (cnt == skipString.Count)
                                    {
                                        // oldTextbox is built with the same rule as newTextbox,
                                        // from the Col2 text shapes.
                                        oldTextbox.Add(node, nodeOfNoDescribeCheck.Attributes["name"].Value.Remove(nodeOfNoDescribeCheck.Attributes["name"].Value.Length - 2));
                                    }

                                }


                                List<XmlNode> remainingTextApartFromTitleSubtitleTextboxOld = new List<XmlNode>();
                                foreach (var node in ContentsCol2[txtFlag])
                                {
                                    if (!oldTextbox.ContainsKey(node))
                                    {
                                        remainingTextApartFromTitleSubtitleTextboxOld.Add(node);
                                    }
                                }

                                // Greedy pass in Col1 order. An earlier Col1 shape can take a Col2
                                // shape that a later one would have matched better.
                                foreach (var node in remainingTextApartFromTitleSubtitleTextbox)
                                {
                                    // Only runs directly under txBody paragraphs are joined, with
                                    // no separator, so text in fields or line breaks is left out
                                    // and paragraph boundaries vanish.
                                    XmlNodeList textNow1 = Util.SelectNodesByXmlPath(node, "./p:txBody/a:p/a:r/a:t");
                                    String text1 = "";
                                    foreach (XmlNode item in textNow1)
                                    {
                                        text1 += item.InnerText;
                                    }

                                    Dictionary<XmlNode, double> rateHolder = new Dictionary<XmlNode, double>();
                                    foreach (var node1 in remainingTextApartFromTitleSubtitleTextboxOld)
                                    {
                                        string text2 = "";
                                        XmlNodeList textNow2 = Util.SelectNodesByXmlPath(node1, "./p:txBody/a:p/a:r/a:t");
                                        foreach (XmlNode item in textNow2)
                                        {
                                            text2 += item.InnerText;
                                        }

                                        // A new checker is built per comparison with the
                                        // configured rate. Its MatchRate property after CheckDiff
                                        // is the similarity used below.
                                        StringDiffChecker diff = new StringDiffChecker(dataReader.MatchRate);
                                        diff.CheckDiff(text1, text2);
                                        double rate = diff.MatchRate;

                                        rateHolder.Add(node1, rate);
                                    }
                                    double max = 0;
                                    XmlNode resultNode = null;
                                    foreach (var item in rateHolder)
                                    {
                                        // The configured value is divided by 100 before the test,
                                        // so a setting of 80 needs a rate of at least 0.8. Because
                                        // max starts at 0, a rate of 0 is never chosen. A strictly
                                        // greater rate replaces the current best, so a tie keeps
                                        // the earlier candidate.
                                        if (item.Value >= dataReader.MatchRate / 100.0 && item.Value > max && !iteratedTextInCol2Ordered.Contains(item.Key))
                                        {
                                            max = item.Value;
                                            resultNode = item.Key;
                                        }
                                    }
                                    // resultNode is null when no candidate passed, and the pair
                                    // then reports the Col1 shape as having no partner.
                                    XmlElement[] xmlArray1 = new XmlElement[2];
                                    xmlArray1[0] = node as XmlElement;
                                    xmlArray1[1] = resultNode as XmlElement;
                                    lstPair.Add(xmlArray1);

                                    // A null resultNode is added here too. It matches no Col2 node
                                    // in the Except below, so it has no effect there.
                                    iteratedTextInCol2Ordered.Add(resultNode);
                                }
                                // Col2 fragment-named shapes that no Col1 shape took are added
                                // with a null Col1 side.
                                IEnumerable<XmlNode> isoldMix = remainingTextApartFromTitleSubtitleTextboxOld.Except(iteratedTextInCol2Ordered);

                                foreach (var node in isoldMix)
                                {
                                    XmlElement[] arrayNullNew = new XmlElement[2];
                                    arrayNullNew[0] = null;
                                    arrayNullNew[1] = node as XmlElement;
                                    lstPair.Add(arrayNullNew);
                                }


                                // lstPair becomes the txtFlag list, and the name-based pairs below
                                // are appended to this same list through contentMatch[txtFlag].
                                contentMatch.Add(txtFlag, lstPair);


                                toSkipVisitCol2.Add(txtFlag);


                                // Col2 name-matched text shapes already taken. It blocks reuse
                                // only for exact-name candidates.
                                List<XmlNode> itmedOldRightList = new List<XmlNode>();

                                foreach (var item in newTextbox)
                                {
                                    string newTextBoxName = item.Value;
                                    // Unlike the fragment-named pass, this collects every a:t
                                    // descendant, including those outside txBody paragraphs.
                                    XmlNodeList textNow1 = Util.SelectNodesByXmlPath(item.Key, ".//a:t");
                                    string text1 = "";
                                    foreach (XmlNode item1 in textNow1)
                                    {
                                        text1 += item1.InnerText;
                                    }

                                    // leftXY comes from the first a:xfrm under the shape, with
                                    // group offsets applied and no scaling. areaNew uses that
                                    // xfrm's ext, ChildNodes[1], as cx times cy.
                                    double[] leftXY = GetCoordinateValueByEntityElem(Util.SelectNodeByXmlPath(item.Key, ".//a:xfrm"));//左边
                                    XmlNode leftXfrm = Util.SelectNodeByXmlPath(item.Key, ".//a:xfrm");
                                    double areaNew = double.Parse(leftXfrm.ChildNodes[1].Attributes["cx"].Value) * double.Parse(leftXfrm.ChildNodes[1].Attributes["cy"].Value);
                                    XmlNode resultNode = null;
                                    double fdiff = 0, ddiff = 0, adiff = 0;
                                    // A trimmed name with exactly one space splits into two parts.
                                    // Example: "Arrow " splits into "Arrow" and an empty string.
                                    string[] arrayNew = newTextBoxName.Split(' ');
                                    int Count = 0;

                                    foreach (var item1 in oldTextbox)
                                    {
                                        string oldTextBoxName = item1.Value;
                                        string[] arrayOld = oldTextBoxName.Split(' ');
                                        bool bothNamesTwoWords = false;
                                        // When both trimmed names split into exactly two parts,
                                        // the candidate is considered whatever its name and even
                                        // if an earlier Col1 shape already took it.
                                        if (arrayNew.Length == 2 && arrayOld.Length == 2) { bothNamesTwoWords = true; }
                                        // A candidate enters the comparison when its trimmed name
                                        // equals this one and it is not yet taken, or when both
                                        // names are two-part names as above.
                                        if ((item1.Value == newTextBoxName && !itmedOldRightList.Contains(item1.Key)) || bothNamesTwoWords)
                                        {

                                            Count++;

                                            XmlNodeList textNow2 = Util.SelectNodesByXmlPath(item1.Key, ".//a:t");
                                            string text2 = "";
                                            foreach (XmlNode item11 in textNow2)
                                            {
                                                text2 += item11.InnerText;
                                            }
                                            double[] rightXY = GetCoordinateValueByEntityElem(Util.SelectNodeByXmlPath(item1.Key, ".//a:xfrm"));
                                            XmlNode rightXfrm = Util.SelectNodeByXmlPath(item1.Key, ".//a:xfrm");
                                            double areaOld = double.Parse(rightXfrm.ChildNodes[1].Attributes["cx"].Value) * double.Parse(rightXfrm.ChildNodes[1].Attributes["cy"].Value);
                                            StringDiffChecker diff = new StringDiffChecker(dataReader.MatchRate);
                                            diff.CheckDiff(text1, text2);
                                            double rateNow = diff.MatchRate;
                                            // The first candidate becomes the baseline
                                            // unconditionally, with no threshold on its rate. So a
                                            // Col1 shape pairs with some candidate whenever at
                                            // least one exists.
                                            if (Count == 1)
                                            {
                                                fdiff = rateNow;
                                                // Adding col2Width moves the Col1 point one column
                                                // width to the right, so a shape at the same spot in
                                                // the neighbouring band has distance 0. Example:
                                                // left point (1500, 2000), col2Width 4000 and right
                                                // point (5500, 2300) give 300.
                                                ddiff = GetDistanceOfTwoPoint(leftXY[0] + tblSize["col2Width"], leftXY[1], rightXY[0], rightXY[1]);
                                                adiff = Math.Abs(areaNew - areaOld);
                                                resultNode = item1.Key;
                                            }
                                            else
                                            {
                                                // A higher rate, other than -1, replaces the best.
                                                // On an equal rate the nearer candidate wins, and on
                                                // equal distance the one with the smaller area
                                                // difference. Remaining ties keep the earlier
                                                // candidate.
                                                if (rateNow > fdiff && rateNow != -1)
                                                {
                                                    fdiff = rateNow;
                                                    ddiff = GetDistanceOfTwoPoint(leftXY[0] + tblSize["col2Width"], leftXY[1], rightXY[0], rightXY[1]);
                                                    adiff = Math.Abs(areaNew - areaOld);
                                                    resultNode = item1.Key;
                                                }
                                                else if (rateNow == fdiff)
                                                {
                                                    // コストをマッチングのレートのほかに座標も考慮するよう変更
                                                    if (GetDistanceOfTwoPoint(leftXY[0] + tblSize["col2Width"], leftXY[1], rightXY[0], rightXY[1]) < ddiff)
                                                    {
                                                        ddiff = GetDistanceOfTwoPoint(leftXY[0] + tblSize["col2Width"], leftXY[1], rightXY[0], rightXY[1]);
                                                        adiff = Math.Abs(areaNew - areaOld);
                                                        resultNode = item1.Key;
                                                    }
                                                    else if (GetDistanceOfTwoPoint(leftXY[0] + tblSize["col2Width"], leftXY[1], rightXY[0], rightXY[1]) == ddiff
                                                        && Math.Abs(areaNew - areaOld) < adiff)
                                                    {
                                                        adiff = Math.Abs(areaNew - areaOld);
                                                        resultNode = item1.Key;
                                                    }
                                                }
                                            }

                                        }
                                    }

                                    // resultNode is null when no Col2 shape qualified, so the Col1
                                    // shape is styled against nothing.
                                    XmlElement[] xmlArray = new XmlElement[2];

                                    xmlArray[0] = item.Key as XmlElement;
                                    xmlArray[1] = resultNode as XmlElement;
                                    contentMatch[txtFlag].Add(xmlArray);

                                    itmedOldRightList.Add(resultNode);
                                }
                                // Col2 name-matched shapes never chosen are appended with a null
                                // Col1 side. A null in itmedOldRightList does not affect Except.
                                IEnumerable<XmlNode> oldMix = oldTextbox.Keys.Except(itmedOldRightList);
                                foreach (var item in oldMix)
                                {
                                    XmlElement[] xmlArray = new XmlElement[2];
                                    xmlArray[0] = null;
                                    xmlArray[1] = item as XmlElement;
                                    contentMatch[txtFlag].Add(xmlArray);
                                }

                            }
                            else
                            {
                                // Col2 has no text, so every Col1 text shape is paired with null.
                                List<XmlElement[]> lstPairList1 = new List<XmlElement[]>();
                                for (int i = 0; i < kvp.Value.Count; i++)
                                {
                                    XmlElement[] xmlArray1 = new XmlElement[2];
                                    xmlArray1[0] = kvp.Value[i] as XmlElement;
                                    xmlArray1[1] = null;
                                    lstPairList1.Add(xmlArray1);
                                }
                                contentMatch.Add(txtFlag, lstPairList1);
                            }

                            // Each pair is styled once and its result joins diffInfoAll. The
                            // continue then moves to the next kind.
                            foreach (XmlElement[] pair in contentMatch[txtFlag])
                            {
                                TextDiffStyleSetting tdss = null;
                                if (dataReader.IsNewColumnLeft)
                                    tdss = new TextDiffStyleSetting(pair[0], pair[1], dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    tdss = new TextDiffStyleSetting(pair[1], pair[0], dataReader, customXml, compareTablePath, slide, slideId);
                                diffInfoAll.Add(tdss.SetDiffStyle());
                            }
                            continue;
                        }
                        if (kvp.Key == imgFlag)
                        {
                            List<XmlElement[]> lstPair = new List<XmlElement[]>();
                            // Pictures pair only when their slide relationship Target strings are
                            // equal. Among several such candidates, position and size decide.
                            if (ContentsCol2.Keys.Contains(imgFlag))
                            {
                                List<XmlNode> visitedImageCol2 = new List<XmlNode>();
                                List<XmlNode> pairedImageCol2 = new List<XmlNode>();
                                foreach (XmlNode node in kvp.Value)
                                {
                                    // Resolved through the slide's rels part, so two pictures that
                                    // reference the same Target string count as the same image.
                                    string imagePath1 = GetImagePathOnPicElement(slide, node);

                                    XmlNode nodeGetXfrms = Util.SelectNodeByXmlPath(node, "./p:spPr/a:xfrm");
                                    if (nodeGetXfrms == null)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // downCoordinate carries group offsets without scaling.
                                        // cx_1 and cy_1 are read from the xfrm's ext,
                                        // ChildNodes[1].
                                        double[] downCoordinate = GetCoordinateValueByEntityElem(nodeGetXfrms);
                                        double x_1 = downCoordinate[0];
                                        double y_1 = downCoordinate[1];
                                        double cx_1 = double.Parse(nodeGetXfrms.ChildNodes[1].Attributes["cx"].Value);
                                        double cy_1 = double.Parse(nodeGetXfrms.ChildNodes[1].Attributes["cy"].Value);
                                        // Maps each Col2 picture to a one-entry dictionary of its
                                        // image Target and its [x, y, cx, cy] values.
                                        Dictionary<XmlNode, Dictionary<string, double[]>> distanceSorted = new Dictionary<XmlNode, Dictionary<string, double[]>>();
                                        foreach (XmlNode node1 in ContentsCol2[imgFlag])
                                        {
                                            string imagePath2 = GetImagePathOnPicElement(slide, node1);

                                            XmlNode nodeGetXfrm = Util.SelectNodeByXmlPath(node1, "./p:spPr/a:xfrm");

                                            if (nodeGetXfrm == null)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                // Slots 0 and 1 take the group-adjusted x and y, and
                                                // slots 2 and 3 the ext width and height.
                                                double[] upCoordinateOrigin = new double[4];
                                                int fIndex = 0;
                                                foreach (double upCoordinateNeedRound in GetCoordinateValueByEntityElem(nodeGetXfrm))
                                                {
                                                    upCoordinateOrigin[fIndex++] = upCoordinateNeedRound;
                                                }

                                                upCoordinateOrigin[fIndex++] = double.Parse(nodeGetXfrm.ChildNodes[1].Attributes["cx"].Value);
                                                upCoordinateOrigin[fIndex] = double.Parse(nodeGetXfrm.ChildNodes[1].Attributes["cy"].Value);
                                                // distance跟新：
                                                Dictionary<string, double[]> newDictionary = new Dictionary<string, double[]>();
                                                newDictionary.Add(imagePath2, upCoordinateOrigin);
                                                distanceSorted.Add(node1, newDictionary);

                                                // Col2 pictures are added again for every Col1
                                                // picture. The later Except returns distinct
                                                // elements, so each unpaired picture is reported
                                                // once.
                                                visitedImageCol2.Add(node1);
                                            }

                                        }

                                        Dictionary<XmlNode, double[]> distanceSortedMatched = new Dictionary<XmlNode, double[]>();

                                        foreach (KeyValuePair<XmlNode, Dictionary<string, double[]>> item in distanceSorted)
                                        {
                                            KeyValuePair<string, double[]> matchPic = item.Value.FirstOrDefault();
                                            // Keeps candidates with the same image Target that no
                                            // earlier Col1 picture has taken.
                                            if (matchPic.Key == imagePath1 && !pairedImageCol2.Contains(item.Key))
                                            {
                                                distanceSortedMatched.Add(item.Key, item.Value.FirstOrDefault().Value);
                                            }
                                        }

                                        XmlElement[] xmlArray = new XmlElement[2];
                                        // With no candidate the Col1 picture stands alone, and
                                        // with one it pairs directly. With several, the distance
                                        // and area table below picks one.
                                        if (distanceSortedMatched.Count == 0)
                                        {
                                            xmlArray[0] = node as XmlElement;
                                            xmlArray[1] = null;
                                            lstPair.Add(xmlArray);
                                        }
                                        else if (distanceSortedMatched.Count == 1)
                                        {
                                            xmlArray[0] = node as XmlElement;
                                            xmlArray[1] = distanceSortedMatched.ElementAt(0).Key as XmlElement;
                                            lstPair.Add(xmlArray);
                                            pairedImageCol2.Add(distanceSortedMatched.ElementAt(0).Key);
                                        }
                                        else if (distanceSortedMatched.Count > 1)
                                        {
                                            int toSettled = -1;
                                            double[][] distanceArray = new double[distanceSortedMatched.Count][];
                                            foreach (var item in distanceSortedMatched)
                                            {
                                                distanceArray[++toSettled] = new double[2];
                                                // As in text matching, the Col1 point is shifted
                                                // right by col2Width so that a picture in the same
                                                // place in the other band has distance 0.
                                                double aToCur = x_1 + tblSize["col2Width"], bToCur = y_1;

                                                double xt = item.Value[0], yt = item.Value[1];
                                                double distance = GetDistanceOfTwoPoint(aToCur, bToCur, xt, yt);
                                                // The area difference is the absolute difference of
                                                // width times height. It is compared only between
                                                // candidates at the same distance.
                                                double areaDiff = Math.Abs(item.Value[2] * item.Value[3] - cx_1 * cy_1);
                                                distanceArray[toSettled][0] = distance;
                                                distanceArray[toSettled][1] = areaDiff;
                                            }

                                            // Among unpaired pictures with the same image, the
                                            // nearest one wins, and a tie goes to the closer area.
                                            int index = SelectTheRowOfTheMinValue(distanceArray);
                                            if (!pairedImageCol2.Contains(distanceSortedMatched.ElementAt(index).Key))
                                            {
                                                xmlArray[0] = node as XmlElement;
                                                xmlArray[1] = distanceSortedMatched.ElementAt(index).Key as XmlElement;
                                                lstPair.Add(xmlArray);
                                                pairedImageCol2.Add(distanceSortedMatched.ElementAt(index).Key);
                                            }
                                        }

                                    }
                                }
                                // Col2 pictures seen but never paired are added with a null Col1
                                // side.
                                IEnumerable<XmlNode> remaining = visitedImageCol2.Except(pairedImageCol2);
                                foreach (var item in remaining)
                                {
                                    XmlElement[] xmlArray1 = new XmlElement[2];
                                    xmlArray1[0] = null;
                                    xmlArray1[1] = item as XmlElement;
                                    lstPair.Add(xmlArray1);
                                }
                                contentMatch.Add(imgFlag, lstPair);
                                toSkipVisitCol2.Add(imgFlag);
                            }
                            else
                            {
                                // Col2 has no pictures, so each Col1 picture is paired with null.
                                for (int i = 0; i < kvp.Value.Count; i++)
                                {
                                    XmlElement[] xmlArray1 = new XmlElement[2];
                                    xmlArray1[0] = kvp.Value[i] as XmlElement;
                                    xmlArray1[1] = null;
                                    lstPair.Add(xmlArray1);
                                }
                                contentMatch.Add(imgFlag, lstPair);

                            }

                            // Each pair is styled and its result collected, with the usual
                            // argument order set by IsNewColumnLeft.
                            foreach (XmlElement[] pair in contentMatch[imgFlag])
                            {
                                ImageDiffStyleSetting imagetss = null;
                                if (dataReader.IsNewColumnLeft)
                                    imagetss = new ImageDiffStyleSetting(pair[0], pair[1], dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    imagetss = new ImageDiffStyleSetting(pair[1], pair[0], dataReader, customXml, compareTablePath, slide, slideId);
                                diffInfoAll.Add(imagetss.SetDiffStyle());
                            }
                            continue;
                        }
                        if (kvp.Key == smartArtFlag)
                        {
                            List<XmlElement[]> lstPair = new List<XmlElement[]>();
                            List<XmlNode> closedRightList = new List<XmlNode>();
                            List<XmlNode> openedRightList = new List<XmlNode>();
                            // SmartArt frames are matched on two scores per candidate: text
                            // similarity of the diagram data, and the share of image file names
                            // the two diagrams have in common.
                            if (ContentsCol2.ContainsKey(smartArtFlag))
                            {
                                foreach (XmlNode node in kvp.Value)
                                {
                                    // The data part path is found through the layout relationship
                                    // id, so a frame without dgm:relIds would throw.
                                    // AddContentIntoDictionaryByGrouping files only frames that
                                    // have dgm:relIds under this key.
                                    string nodeData = GetDataXmlPathOfSmartArtNode(slide, node);
                                    string allText = GetAllTextInDataXmlOfSmartArtNode(nodeData);
                                    List<string> imageName = GetImageNameOfSmartArtNode(nodeData);
                                    Dictionary<XmlNode, double[]> smartArtDic = new Dictionary<XmlNode, double[]>();
                                    foreach (XmlNode node1 in ContentsCol2[smartArtFlag])
                                    {
                                        string nodeData1 = GetDataXmlPathOfSmartArtNode(slide, node1);
                                        string allText1 = GetAllTextInDataXmlOfSmartArtNode(nodeData1);
                                        StringDiffChecker diff = new StringDiffChecker(dataReader.MatchRate);
                                        diff.CheckDiff(allText, allText1); // 全テキストの比率の高い方を採用--------------------------------->
                                        List<string> imageName1 = GetImageNameOfSmartArtNode(nodeData1);
                                        // ccnt counts this diagram's image names that also occur
                                        // in the candidate's list, with repeats counted each time.
                                        double ccnt = 0;
                                        foreach (var item in imageName)
                                        {
                                            if (imageName1.Contains(item))
                                            {
                                                ccnt += 1.0;
                                            }
                                        }
                                        // Divided by the larger list count. Example:
                                        // {"a.png","b.png"} against {"b.png"} gives 1 / 2 = 0.5.
                                        // Two diagrams without images give 0 / 0, which for double
                                        // is NaN, and NaN fails every comparison below.
                                        double amcnt = ccnt / (imageName.Count > imageName1.Count ? imageName.Count : imageName1.Count);// 画像ファイル数の比率の高いほうを採用


                                        double[] rates = new double[2];
                                        rates[0] = diff.MatchRate;
                                        rates[1] = amcnt;
                                        smartArtDic.Add(node1, rates);
                                        // Like visitedImageCol2, this grows once per Col1 frame,
                                        // and Except later removes the repeats.
                                        closedRightList.Add(node1);
                                    }
                                    // Selection has two tiers. A text rate strictly above the
                                    // threshold and above the best so far wins. Failing that, a
                                    // candidate whose text rate equals the best so far and whose
                                    // image rate is above both the threshold and the best image
                                    // rate wins. Taken candidates are skipped. Example with
                                    // threshold 0.8: text 0.9 and image 0.5, then text 0.9 and
                                    // image 1.0, picks the second.
                                    double max_t = 0;
                                    double max_x = 0;
                                    XmlNode matchedRightNode = null;
                                    foreach (KeyValuePair<XmlNode, double[]> item in smartArtDic)
                                    {

                                        if (item.Value[0] > dataReader.MatchRate / 100.0 && item.Value[0] > max_t)
                                        {
                                            if (!openedRightList.Contains(item.Key))
                                            {
                                                max_t = item.Value[0];
                                                max_x = item.Value[1];
                                                matchedRightNode = item.Key;
                                            }
                                        }
                                        else if (item.Value[0] == max_t && item.Value[1] > dataReader.MatchRate / 100.0 && item.Value[1] > max_x
                                            && !openedRightList.Contains(item.Key))
                                        {
                                            max_t = item.Value[0];
                                            max_x = item.Value[1];
                                            matchedRightNode = item.Key;
                                        }

                                    }
                                    XmlElement[] xmlArray = new XmlElement[2];
                                    xmlArray[0] = node as XmlElement;
                                    xmlArray[1] = matchedRightNode as XmlElement;
                                    // A null is added when nothing qualified; it does not affect
                                    // the Except below.
                                    openedRightList.Add(matchedRightNode);
                                    lstPair.Add(xmlArray);

                                }
                                // Col2 SmartArt frames not chosen by any Col1 frame are added with
                                // a null Col1 side.
                                IEnumerable<XmlNode> diffMixResult = closedRightList.Except(openedRightList);
                                foreach (var item in diffMixResult)
                                {
                                    XmlElement[] xmlArray = new XmlElement[2];
                                    xmlArray[0] = null;
                                    xmlArray[1] = item as XmlElement;
                                    lstPair.Add(xmlArray);
                                }
                                contentMatch.Add(smartArtFlag, lstPair);
                                toSkipVisitCol2.Add(smartArtFlag);
                            }
                            else
                            {

                                // Col2 has no SmartArt, so each Col1 frame is paired with null.
                                foreach (var item in ContentsCol1[smartArtFlag])
                                {
                                    XmlElement[] xmlArray1 = new XmlElement[2];
                                    xmlArray1[0] = item as XmlElement;
                                    xmlArray1[1] = null;
                                    lstPair.Add(xmlArray1);
                                }
                                contentMatch.Add(smartArtFlag, lstPair);

                            }

                            foreach (XmlElement[] pair in contentMatch[smartArtFlag])
                            {
                                SmartArtDiffStyleSetting smartArttss = null;
                                if (dataReader.IsNewColumnLeft)
                                    smartArttss = new SmartArtDiffStyleSetting(pair[0], pair[1], dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    smartArttss = new SmartArtDiffStyleSetting(pair[1], pair[0], dataReader, customXml, compareTablePath, slide, slideId);
                                diffInfoAll.Add(smartArttss.SetDiffStyle());
                            }
                            continue;
                        }
                        if (kvp.Key == graphFlag)
                        {
                            List<XmlElement[]> lstPair = new List<XmlElement[]>();
                            List<XmlNode> closedCol2 = new List<XmlNode>();

                            // Charts pair purely by position in their lists, which follow xfrm
                            // document order. Example: three Col1 charts and two Col2 charts give
                            // (a1,b1), (a2,b2), (a3,null).
                            if (ContentsCol2.ContainsKey(graphFlag))
                            {
                                // 図形は同じページ
                                for (int i = 0; i < kvp.Value.Count; i++)
                                {
                                    if (i >= ContentsCol2[graphFlag].Count)
                                    {
                                        // 文書２が足らない
                                        XmlElement[] xmlArray = new XmlElement[2];
                                        xmlArray[0] = kvp.Value[i] as XmlElement;
                                        xmlArray[1] = null;
                                        lstPair.Add(xmlArray);
                                    }
                                    else
                                    {
                                        // 文書２が足りる
                                        XmlElement[] xmlArray = new XmlElement[2];
                                        xmlArray[0] = kvp.Value[i] as XmlElement;
                                        xmlArray[1] = ContentsCol2[graphFlag][i] as XmlElement;
                                        lstPair.Add(xmlArray);
                                        closedCol2.Add(ContentsCol2[graphFlag][i]);
                                    }
                                }

                                // Col2 charts beyond the Col1 count are appended with a null Col1
                                // side.
                                foreach (XmlNode remainingNodeCol2 in ContentsCol2[graphFlag].Except(closedCol2))
                                {
                                    XmlElement[] xmlArray = new XmlElement[2];
                                    xmlArray[0] = null;
                                    xmlArray[1] = remainingNodeCol2 as XmlElement;
                                    lstPair.Add(xmlArray);
                                }
                                contentMatch.Add(graphFlag, lstPair);
                                toSkipVisitCol2.Add(graphFlag);
                            }
                            else
                            {
                                foreach (XmlNode node in ContentsCol1[graphFlag])
                                {
                                    XmlElement[] xmlArray = new XmlElement[2];
                                    xmlArray[0] = node as XmlElement;
                                    xmlArray[1] = null;
                                    lstPair.Add(xmlArray);
                                }
                                contentMatch.Add(graphFlag, lstPair);
                            }

                            foreach (XmlElement[] pair in contentMatch[graphFlag])
                            {
                                GraphDiffStyleSetting graphtss = null;
                                if (dataReader.IsNewColumnLeft)
                                    graphtss = new GraphDiffStyleSetting(pair[0], pair[1], dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    graphtss = new GraphDiffStyleSetting(pair[1], pair[0], dataReader, customXml, compareTablePath, slide, slideId);
                                diffInfoAll.Add(graphtss.SetDiffStyle());
                            }
                            continue;
                        }
                        if (kvp.Key == tableFlag)
                        {
                            List<XmlElement[]> lstPair = new List<XmlElement[]>();
                            List<XmlNode> pairedCol2 = new List<XmlNode>();
                            List<XmlNode> closedCol2 = new List<XmlNode>();

                            if (ContentsCol2.ContainsKey(tableFlag))
                            {
                                foreach (XmlNode node in kvp.Value)
                                {
                                    string text1 = "";
                                    // Every cell's run text in the table is joined in row then
                                    // cell order with no separator, so the score compares whole
                                    // tables as one string.
                                    XmlNodeList textNow1 = Util.SelectNodesByXmlPath(node, "./a:graphic/a:graphicData/a:tbl/a:tr/a:tc/a:txBody/a:p/a:r/a:t");
                                    foreach (XmlNode item in textNow1)
                                    {
                                        text1 += item.InnerText;
                                    }
                                    // rateA holds each Col2 table's similarity to this Col1 table.
                                    // closedCol2 gains every Col2 table once per Col1 table.
                                    Dictionary<XmlNode, double> rateA = new Dictionary<XmlNode, double>();
                                    foreach (var node2 in ContentsCol2[tableFlag])
                                    {
                                        string text2 = "";
                                        XmlNodeList textNow2 = Util.SelectNodesByXmlPath(node2, "./a:graphic/a:graphicData/a:tbl/a:tr/a:tc/a:txBody/a:p/a:r/a:t");
                                        foreach (XmlNode item in textNow2)
                                        {
                                            text2 += item.InnerText;
                                        }
                                        StringDiffChecker diff = new StringDiffChecker(dataReader.MatchRate);
                                        diff.CheckDiff(text1, text2);

                                        rateA.Add(node2, diff.MatchRate);
                                        closedCol2.Add(node2);
                                    }
                                    double max = 0;
                                    XmlNode lastResult = null;
                                    foreach (KeyValuePair<XmlNode, double> item in rateA)
                                    {
                                        // The best rate at or above the threshold among tables not
                                        // yet taken wins. Ties keep the first candidate, and a
                                        // rate of 0 never wins because max starts at 0.
                                        if (item.Value > max && item.Value >= dataReader.MatchRate / 100.0 && !pairedCol2.Contains(item.Key))
                                        {
                                            max = item.Value;
                                            lastResult = item.Key;
                                        }
                                    }
                                    // pairedCol2 holds the ContentsCol2 tables that have been
                                    // taken. Tables never added to it are reported as unpaired
                                    // afterwards.
                                    if (lastResult != null)
                                    {
                                        pairedCol2.Add(lastResult);
                                    }
                                    XmlElement[] xmlArray = new XmlElement[2];
                                    xmlArray[0] = node as XmlElement;
                                    xmlArray[1] = lastResult as XmlElement;
                                    lstPair.Add(xmlArray);
                                }
                                // Except removes the repeats in closedCol2 and leaves the Col2
                                // tables no Col1 table took, each added once with a null Col1
                                // side.
                                IEnumerable<XmlNode> remaining = closedCol2.Except(pairedCol2);
                                foreach (var item in remaining)
                                {
                                    XmlElement[] xmlArray = new XmlElement[2];
                                    xmlArray[0] = null;
                                    xmlArray[1] = item as XmlElement;
                                    lstPair.Add(xmlArray);
                                }
                                contentMatch.Add(tableFlag, lstPair);
                                toSkipVisitCol2.Add(tableFlag);
                            }
                            else
                            {
                                foreach (var item in ContentsCol1[tableFlag])
                                {
                                    XmlElement[] xmlArray = new XmlElement[2];
                                    xmlArray[0] = item as XmlElement;
                                    xmlArray[1] = null;
                                    lstPair.Add(xmlArray);
                                }
                                contentMatch.Add(tableFlag, lstPair);

                            }

                            foreach (XmlElement[] pair in contentMatch[tableFlag])
                            {
                                TableDiffStyleSetting tablettss = null;
                                if (dataReader.IsNewColumnLeft)
                                    tablettss = new TableDiffStyleSetting(pair[0], pair[1], dataReader, customXml, compareTablePath, slide, slideId);
                                else
                                    tablettss = new TableDiffStyleSetting(pair[1], pair[0], dataReader, customXml, compareTablePath, slide, slideId);
                                diffInfoAll.Add(tablettss.SetDiffStyle());
                            }
                            continue;
                        }
                        if (kvp.Key == tableGraph)
                        {
                            // OLE-object frames pair by exact cNvPr name under p:nvGraphicFramePr.
                            // The pairing ignores pairedCol2, so two Col1 objects with one name
                            // both compare against the first Col2 object of that name. They are
                            // styled with ImageDiffStyleSetting.
                            toSkipVisitCol2.Add(tableGraph);
                            List<XmlNode> pairedCol2 = new List<XmlNode>();
                            foreach (XmlNode xmlNode1 in kvp.Value)
                            {
                                string nodeName = Util.SelectNodeByXmlPath(xmlNode1, "./p:nvGraphicFramePr/p:cNvPr").Attributes["name"].Value;
                                int sameNameCount = 0;
                                if (ContentsCol2.ContainsKey(tableGraph))
                                {
                                    bool paired = false;
                                    foreach (XmlNode xmlNode2 in ContentsCol2[tableGraph])
                                    {
                                        string nodeName2 = Util.SelectNodeByXmlPath(xmlNode2, "./p:nvGraphicFramePr/p:cNvPr").Attributes["name"].Value;
                                        // The break ends the search at the first Col2 object with
                                        // the same name; later same-named Col2 objects remain for
                                        // the leftover loop.
                                        if (nodeName == nodeName2)
                                        {
                                            sameNameCount += 1;
                                            AbstractDiffStyleSetting tableGraph = null;
                                            if (dataReader.IsNewColumnLeft)
                                                tableGraph = new ImageDiffStyleSetting(xmlNode1 as XmlElement, xmlNode2 as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                            else
                                                tableGraph = new ImageDiffStyleSetting(xmlNode2 as XmlElement, xmlNode1 as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                            diffInfoAll.Add(tableGraph.SetDiffStyle());

                                            paired = true;
                                            pairedCol2.Add(xmlNode2);

                                            break;
                                        }

                                    }
                                    // Reached when no Col2 object has the same name, so the Col1
                                    // object is styled alone.
                                    if (sameNameCount == 0 && !paired)
                                    {
                                        AbstractDiffStyleSetting tableGraph = null;
                                        if (dataReader.IsNewColumnLeft)
                                            tableGraph = new ImageDiffStyleSetting(xmlNode1 as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                        else
                                            tableGraph = new ImageDiffStyleSetting(null, xmlNode1 as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                        diffInfoAll.Add(tableGraph.SetDiffStyle());
                                    }
                                }
                                else
                                {
                                    AbstractDiffStyleSetting tableGraph = null;
                                    if (dataReader.IsNewColumnLeft)
                                        tableGraph = new ImageDiffStyleSetting(xmlNode1 as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                    else
                                        tableGraph = new ImageDiffStyleSetting(null, xmlNode1 as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                    diffInfoAll.Add(tableGraph.SetDiffStyle());
                                }

                            }
                            // Col2 OLE objects that no Col1 object chose are styled alone. This
                            // runs inside the tableGraph branch, so at most once per slide.
                            if (ContentsCol2.ContainsKey(tableGraph))
                            {
                                foreach (XmlNode xmlNode2 in ContentsCol2[tableGraph])
                                {
                                    if (!pairedCol2.Contains(xmlNode2))
                                    {
                                        AbstractDiffStyleSetting tableGraph1 = null;
                                        if (dataReader.IsNewColumnLeft)
                                            tableGraph1 = new ImageDiffStyleSetting(null, xmlNode2 as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                        else
                                            tableGraph1 = new ImageDiffStyleSetting(xmlNode2 as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                        diffInfoAll.Add(tableGraph1.SetDiffStyle());
                                    }
                                }
                            }

                        }

                    }

                    // Handles each kind that exists only in Col2; every kind present in both bands
                    // is in toSkipVisitCol2 by now. Each shape is styled with a null Col1 side and
                    // its result collected.
                    foreach (var kvp in ContentsCol2)
                    {
                        if (!toSkipVisitCol2.Contains(kvp.Key))
                        {
                            if (kvp.Key == txtFlag)
                            {
                                foreach (XmlNode node in kvp.Value)
                                {
                                    TextDiffStyleSetting tdss = null;
                                    if (dataReader.IsNewColumnLeft)
                                        tdss = new TextDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                    else
                                        tdss = new TextDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);

                                    diffInfoAll.Add(tdss.SetDiffStyle());
                                }
                            }
                            if (kvp.Key == imgFlag)
                            {
                                foreach (XmlNode node in kvp.Value)
                                {
                                    ImageDiffStyleSetting tdss = null;
                                    if (dataReader.IsNewColumnLeft)
                                        tdss = new ImageDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                    else
                                        tdss = new ImageDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);


                                    diffInfoAll.Add(tdss.SetDiffStyle());
                                }
                            }
                            if (kvp.Key == smartArtFlag)
                            {
                                foreach (XmlNode node in kvp.Value)
                                {
                                    SmartArtDiffStyleSetting tdss = null;
                                    if (dataReader.IsNewColumnLeft)
                                        tdss = new SmartArtDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                    else
                                        tdss = new SmartArtDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);

                                    diffInfoAll.Add(tdss.SetDiffStyle());
                                }
                            }
                            if (kvp.Key == graphFlag)
                            {
                                foreach (XmlNode node in kvp.Value)
                                {
                                    GraphDiffStyleSetting tdss = null;
                                    if (dataReader.IsNewColumnLeft)
                                        tdss = new GraphDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                    else
                                        tdss = new GraphDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);

                                    diffInfoAll.Add(tdss.SetDiffStyle());
                                }
                            }
                            if (kvp.Key == tableFlag)
                            {
                                foreach (XmlNode node in kvp.Value)
                                {
                                    TableDiffStyleSetting tdss = null;
                                    if (dataReader.IsNewColumnLeft)
                                        tdss = new TableDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                    else
                                        tdss = new TableDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);

                                    diffInfoAll.Add(tdss.SetDiffStyle());
                                }
                            }
                            if (kvp.Key == tableGraph)
                            {
                                foreach (XmlNode node in kvp.Value)
                                {
                                    AbstractDiffStyleSetting tableGraph = null;
                                    if (dataReader.IsNewColumnLeft)
                                        tableGraph = new ImageDiffStyleSetting(null, node as XmlElement, dataReader, customXml, compareTablePath, slide, slideId);
                                    else
                                        tableGraph = new ImageDiffStyleSetting(node as XmlElement, null, dataReader, customXml, compareTablePath, slide, slideId);
                                    diffInfoAll.Add(tableGraph.SetDiffStyle());
                                }

                            }

                        }
                    }

                    // An empty diffInfoAll still calls WriteTextToDiffCell, which then applies the
                    // result Same to the diff cell.
                    WriteTextToDiffCell(diffInfoAll, xmlDoc, String.Empty);
                    foreach (var item in diffInfoAll)
                    {
                        if (item != DiffResult.Same)
                        {
                            isExtrated = true;
                            break;
                        }
                    }


                }
                // Reached by both one-sided branches and by the two-sided branch; the no-shape
                // branch leaves with continue before this call.
                PPTXmlAccessor.WriteXmlDocumentToCache(xmlDoc, compareTablePath, slide);
            }
            return isExtrated;
        }

        /// <summary>
        /// 図形の種別ごとに辞書へ追加する。
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="node"></param>
        private void AddContentIntoDictionaryByGrouping(Dictionary<string, List<XmlNode>> dictionary, XmlNode node)
        {
            // Every sp is filed as text, whether or not it holds text, and every pic as a picture.
            if (node.LocalName == txtFlag)
            {
                if (dictionary.Keys.Contains(txtFlag))
                {
                    dictionary[txtFlag].Add(node);
                }
                else
                {
                    List<XmlNode> xnl = new List<XmlNode>();
                    xnl.Add(node);
                    dictionary.Add(txtFlag, xnl);
                }
            }
            else if (node.LocalName == imgFlag)
            {
                if (dictionary.Keys.Contains(imgFlag))
                {
                    dictionary[imgFlag].Add(node);

                }
                else
                {
                    List<XmlNode> xnl = new List<XmlNode>();
                    xnl.Add(node);
                    dictionary.Add(imgFlag, xnl);
                }
            }
            else if (node.LocalName == smartArtFlag)
            {
                // A graphicFrame is tested against each graphicFrame kind independently, so one
                // frame could land under more than one key. A frame matching none of them is not
                // filed.
                XmlNodeList xnl = Util.SelectNodesByXmlPath(node, "./a:graphic/a:graphicData/dgm:relIds");
                if (xnl.Count != 0)
                {
                    if (dictionary.Keys.Contains(smartArtFlag))
                    {
                        dictionary[smartArtFlag].Add(node);
                    }
                    else
                    {
                        List<XmlNode> xnlNode = new List<XmlNode>();
                        xnlNode.Add(node);
                        dictionary.Add(smartArtFlag, xnlNode);
                    }
                }
                // A c:chart child marks a chart frame and goes under graphFlag.
                xnl = Util.SelectNodesByXmlPath(node, "./a:graphic/a:graphicData/c:chart");
                if (xnl.Count != 0)
                {
                    if (dictionary.Keys.Contains(graphFlag))
                    {
                        dictionary[graphFlag].Add(node);
                    }
                    else
                    {
                        List<XmlNode> xnlNode = new List<XmlNode>();
                        xnlNode.Add(node);
                        dictionary.Add(graphFlag, xnlNode);
                    }
                }
                // An a:tbl child marks a table frame and goes under tableFlag.
                xnl = Util.SelectNodesByXmlPath(node, "./a:graphic/a:graphicData/a:tbl");
                if (xnl.Count != 0)
                {
                    if (dictionary.ContainsKey(tableFlag))
                    {
                        dictionary[tableFlag].Add(node);
                    }
                    else
                    {
                        List<XmlNode> xnlNode = new List<XmlNode>();
                        xnlNode.Add(node);
                        dictionary.Add(tableFlag, xnlNode);
                    }
                }

                // An OLE object may sit directly under graphicData or inside
                // mc:AlternateContent/mc:Choice. The Choice path is tried only when the direct one
                // finds nothing.
                xnl = Util.SelectNodesByXmlPath(node, "./a:graphic/a:graphicData/p:oleObj");
                if (xnl.Count == 0)
                {
                    xnl = Util.SelectNodesByXmlPath(node, "./a:graphic/a:graphicData/mc:AlternateContent/mc:Choice/p:oleObj");
                }

                if (xnl.Count != 0)
                {
                    if (dictionary.ContainsKey(tableGraph))
                    {
                        dictionary[tableGraph].Add(node);
                    }
                    else
                    {
                        List<XmlNode> xnlNode = new List<XmlNode>();
                        xnlNode.Add(node);
                        dictionary.Add(tableGraph, xnlNode);
                    }
                }

            }
        }

        /// <summary>
        /// 获取图片的路径
        /// </summary>
        /// <param name="slidePath">幻灯片路径</param>
        /// <param name="picNode">节点</param>
        /// <returns></returns>
        private string GetImagePathOnPicElement(string slidePath, XmlNode picNode)
        {

            // Returns the Target of the image relationship used by the picture's blip, or an empty
            // string when the node is not a pic or no matching relationship is found.
            if (picNode.LocalName != imgFlag)
            {
                return "";
            }
            //p:pic要素中の相対パスを取得
            string thisSlideRelPath = "/ppt/slides/_rels/" + slidePath.Split('/').Last<string>() + ".rels";
            // The rels part path is built from the slide file name. Example:
            // "/ppt/slides/slide3.xml" gives "/ppt/slides/_rels/slide3.xml.rels".
            XmlDocument thisSlideRelXmlDoc = PPTXmlAccessor.GetXmlDocumentFromCache(compareTablePath, thisSlideRelPath);
            string imagePath = "";

            string rid = "";
            // Without a:blip, rid stays empty and no relationship matches, so the result is an
            // empty string.
            XmlNode nodeEmbed = Util.SelectNodeByXmlPath(picNode, "./p:blipFill/a:blip");
            if (nodeEmbed != null)
            {
                rid = nodeEmbed.Attributes["embed", rNs].Value;
            }
            // Every child of the rels root is read as an element with Type and Id attributes; the
            // first one with the image type and this id gives the result.
            foreach (XmlNode xn in thisSlideRelXmlDoc.DocumentElement.ChildNodes)
            {
                if (xn.Attributes["Type"].Value == picRelType && xn.Attributes["Id"].Value == rid)
                {
                    imagePath = (xn as XmlElement).GetAttribute("Target");
                    break;
                }
            }
            return imagePath;
        }

        /// <summary>
        /// Returns the index of the row with the smallest first value, with ties broken by the
        /// smallest second value and full ties by the earliest row. Example: rows {300, 50}, {200,
        /// 90}, {200, 10} give 2. Returns -1 for an empty matrix or for any row that does not have
        /// exactly two entries.
        /// </summary>
        private int SelectTheRowOfTheMinValue(double[][] matrix)
        {
            if (matrix.Length == 0)
            {
                return -1;
            }

            double min1 = double.MaxValue, min2 = double.MaxValue;
            int ret = -1;
            for (int i = 0; i < matrix.Length; i++)
            {
                if (matrix[i].Length != 2)
                {
                    return -1;
                }
                else
                {

                    if (matrix[i][0] < min1)
                    {
                        min1 = matrix[i][0];
                        min2 = matrix[i][1];
                        ret = i;
                    }
                    else if (matrix[i][0] == min1 && matrix[i][1] < min2)
                    {
                        min2 = matrix[i][1];
                        ret = i;
                    }
                }
            }
            return ret;


        }

        /// <summary>
        /// 获取spPr要素的坐标
        /// </summary>
        /// <param name="entityElem"></param>
        /// <returns></returns>
        private double[] GetCoordinateValueByEntityElem(XmlNode entityElem)
        {
            // Gives the x and y of the xfrm's first child, a:off, moved into slide coordinates
            // through every grpSp ancestor by adding off and subtracting chOff. Unlike the
            // rectangle path in ExtractingDifference, no scaling is applied. Returns null for a
            // null node.
            if (entityElem == null)
            {
                return null;
            }
            double[] xy = new double[2];
            xy[0] = double.Parse(entityElem.FirstChild.Attributes["x"].Value);
            xy[1] = double.Parse(entityElem.FirstChild.Attributes["y"].Value);
            // Example: a child offset (1200, 800) in a group with chOff (1000, 500) and off (3000,
            // 2000) gives (3200, 2300). Nested groups apply one shift each, from the innermost
            // outward.
            for (XmlNode pn = entityElem; pn.ParentNode != null; pn = pn.ParentNode)
            {
                if (pn.ParentNode.LocalName == "grpSp")
                {
                    XmlNode xfrmOfGrpSp = Util.SelectNodeByXmlPath(pn.ParentNode, "./p:grpSpPr/a:xfrm");
                    xy[0] -= double.Parse(xfrmOfGrpSp.ChildNodes[2].Attributes["x"].Value);
                    xy[1] -= double.Parse(xfrmOfGrpSp.ChildNodes[2].Attributes["y"].Value);
                    xy[0] += double.Parse(xfrmOfGrpSp.FirstChild.Attributes["x"].Value);
                    xy[1] += double.Parse(xfrmOfGrpSp.FirstChild.Attributes["y"].Value);

                }
            }

            return xy;
        }

        /// <summary>
        /// Euclidean distance in EMU. Example: (0, 0) to (300, 400) gives 500.
        /// </summary>
        private double GetDistanceOfTwoPoint(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
        }

        /// <summary>
        /// Returns the trailing digits of the file name without its extension, or an empty string
        /// when it has none. Example: "../diagrams/layout12.xml" gives "12".
        /// </summary>
        private string GetFileNo(string path)
        {
            var regex = new Regex(@"\d+$");
            var match = regex.Match(Path.GetFileNameWithoutExtension(path));
            if (!match.Success)
            {
                return "";
            }
            return match.Value;
        }

        /// <summary>
        /// Finds a SmartArt frame's diagram data part by first reading the layout relationship
        /// named in dgm:relIds r:lo. It then looks for a data relationship whose target file has
        /// the same trailing number. Returns an empty string when the layout relationship is
        /// missing or has no number.
        /// </summary>
        private string GetDataXmlPathOfSmartArtNode(string slide, XmlNode xn)
        {
            XmlNode graChild = Util.SelectNodeByXmlPath(xn, "./a:graphic/a:graphicData/dgm:relIds");
            string id = graChild.Attributes["lo", rNs].Value;
            string slideRelPath = "/ppt/slides/_rels/" + slide.Split('/').Last<string>() + ".rels";
            XmlDocument xmlDocOfRel = PPTXmlAccessor.GetXmlDocumentFromCache(compareTablePath, slideRelPath);
            string num = "";
            // Every child of the rels root must carry Id, Type and Target attributes; the first
            // layout relationship with this id ends the search.
            foreach (XmlNode item in xmlDocOfRel.DocumentElement.ChildNodes)
            {
                if (item.Attributes["Id"].Value == id && item.Attributes["Type"].Value == layoutRelType)
                {
                    num = GetFileNo(item.Attributes["Target"].Value);
                    break;
                }
            }
            if (num == string.Empty)
            {
                return "";
            }
            string nodeData = "";
            // There is no break, so when several data relationships carry the same number the last
            // one wins. Target is read on every child before the type test.
            foreach (XmlNode item in xmlDocOfRel.DocumentElement.ChildNodes)
            {
                string num1 = GetFileNo(item.Attributes["Target"].Value);
                if (item.Attributes["Type"].Value == dataRelType && num == num1)
                {
                    // Example: Target "../diagrams/data3.xml" is cut at its first slash and
                    // prefixed, giving "/ppt/diagrams/data3.xml".
                    nodeData = "/ppt" + item.Attributes["Target"].Value.Substring(item.Attributes["Target"].Value.IndexOf('/'));
                }
            }

            return nodeData;
        }

        /// <summary>
        /// Joins the run text of every point in the diagram data, in document order, with no
        /// separator.
        /// </summary>
        private string GetAllTextInDataXmlOfSmartArtNode(string dataPath)
        {
            XmlDocument dataXmlDoc = PPTXmlAccessor.GetXmlDocumentFromCache(compareTablePath, dataPath);
            string txt = "";
            XmlNodeList nodeT = Util.SelectNodesByXmlPath(dataXmlDoc.DocumentElement, "./dgm:ptLst/dgm:pt/dgm:t/a:p/a:r/a:t");
            foreach (XmlNode xn in nodeT)
            {
                txt += xn.InnerText;
            }
            return txt;
        }

        private bool IsImagesExistInSmartArtNode(string dataPath)
        {
            // Example: "/ppt/diagrams/data3.xml" gives "/ppt/diagrams/_rels/data3.xml.rels". Its
            // existence stands for the diagram having relationships that can be searched for
            // images.
            string rp = dataPath.Substring(0, dataPath.LastIndexOf('/')) + "/_rels/" + dataPath.Split('/').Last<string>() + ".rels";
            return PackageUtility.IsPartExists(compareTablePath, rp);
        }

        /// <summary>
        /// Returns the file names of the diagram data's image relationships, with repeats kept.
        /// Example: "../media/image5.png" yields "image5.png". Returns an empty list when the data
        /// part has no rels part.
        /// </summary>
        private List<string> GetImageNameOfSmartArtNode(string dataPath)
        {
            if (!IsImagesExistInSmartArtNode(dataPath))
            {
                return new List<string>();
            }

            List<string> ret = new List<string>();
            string rp = dataPath.Substring(0, dataPath.LastIndexOf('/')) + "/_rels/" + dataPath.Split('/').Last<string>() + ".rels";
            XmlDocument smart = PPTXmlAccessor.GetXmlDocumentFromCache(compareTablePath, rp);

            foreach (XmlNode item in smart.DocumentElement.ChildNodes)
            {
                if (item.Attributes["Type"].Value == imageRelType)
                {
                    ret.Add(item.Attributes["Target"].Value.Split('/').Last<string>());
                }
            }
            return ret;
        }

        /// <summary>
        /// Styles the slide's diff cell. It locates the graphicFrame directly under spTree whose
        /// a:off equals that of the resource table template, and takes the last child of that
        /// table's last child. If no frame matches, or the table or that child has no children, it
        /// returns without change.
        /// </summary>
        private void WriteTextToDiffCell(List<DiffResult> diffKinds, XmlDocument xmlDoc, string slideResult)
        {
            XmlNodeList xnl = Util.SelectNodesByXmlPath(xmlDoc, "./p:sld/p:cSld/p:spTree/p:graphicFrame");
            XmlNode node = null;
            var tblTemplate = new XmlDocument();
            // The template is parsed on every call. Its root's p:xfrm/a:off gives the x and y used
            // to recognise the comparison table on the slide.
            tblTemplate.LoadXml(Resources.table);
            XmlElement offEle = Util.SelectNodeByXmlPath(tblTemplate.DocumentElement, "./p:xfrm/a:off") as XmlElement;
            string strX, strY;
            strX = strY = "";
            if (offEle != null)
            {
                strX = offEle.GetAttribute("x");
                strY = offEle.GetAttribute("y");
            }
            foreach (XmlNode item in xnl)
            {
                XmlElement element = Util.SelectNodeByXmlPath(item, "./p:xfrm/a:off") as XmlElement;
                // Offsets are compared as strings, so "0" and "00" differ. The first matching
                // frame ends the search whether or not a cell was found in it.
                if (element != null && element.GetAttribute("x") == strX && element.GetAttribute("y") == strY)
                {
                    XmlNode tblNode = Util.SelectNodeByXmlPath(item, "./a:graphic/a:graphicData/a:tbl");
                    XmlNode nodeTbl = null;
                    // For an a:tbl whose last child is an a:tr, the chosen node is that row's last
                    // child, normally its last a:tc.
                    if (tblNode != null && tblNode.HasChildNodes)
                    {
                        XmlNode tblChild = tblNode.LastChild;
                        if (tblChild != null && tblChild.HasChildNodes)
                        {
                            nodeTbl = tblChild.LastChild;

                        }
                    }
                    if (nodeTbl != null)
                    {
                        node = nodeTbl;
                    }
                    break;
                }
            }
            if (node == null)
            {
                return;
            }

            // The slideResult string must equal the DiffResult name exactly. Any other value,
            // including empty, summarises diffKinds instead.
            if (slideResult == "SlideAdd")
            {
                DiffRowTextStyle ddrts = new DiffRowTextStyle(dataReader);
                ddrts.SetStyleForDiffRowText(node, DiffResult.SlideAdd);

            }
            else if (slideResult == "SlideDelete")
            {
                DiffRowTextStyle ddrts = new DiffRowTextStyle(dataReader);
                ddrts.SetStyleForDiffRowText(node, DiffResult.SlideDelete);
            }
            else
            {
                // diffKinds is read only in this branch, so callers may pass null only together
                // with one of the two slide-level names. The results are combined with bitwise OR
                // starting from Same; an empty list leaves Same.
                DiffResult diffResult = DiffResult.Same;
                foreach (DiffResult diff in diffKinds)
                {
                    diffResult = diffResult | diff;
                }

                DiffRowTextStyle ddrts = new DiffRowTextStyle(dataReader);
                ddrts.SetStyleForDiffRowText(node, diffResult);
            }
        }

        /// <summary>
        /// Band a frame falls into according to GetColPos: Left is the second column, Right the
        /// third, and Other neither.
        /// </summary>
        private enum ColPos
        {
            Left, Right, Other
        }
    }
}
