#!/usr/bin/env python3
"""Writes the small .pptx decks the tests compare (python3 make_decks.py, in this folder)."""
import struct, zipfile, zlib

P = 'xmlns:a="http://schemas.openxmlformats.org/drawingml/2006/main" xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships" xmlns:p="http://schemas.openxmlformats.org/presentationml/2006/main"'
RT = 'http://schemas.openxmlformats.org/officeDocument/2006/relationships/'
CT = 'application/vnd.openxmlformats-officedocument.'
EMU = 12700


def rels(items):
    return ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?><Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">'
            + ''.join('<Relationship Id="%s" Type="%s" Target="%s"/>' % i for i in items) + '</Relationships>')


def png(r, g, b, w=8, h=8):
    raw = b''.join(b'\0' + bytes([r, g, b]) * w for _ in range(h))
    chunk = lambda t, d: struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d))
    return b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 2, 0, 0, 0)) + chunk(b'IDAT', zlib.compress(raw)) + chunk(b'IEND', b'')


def xfrm(x, y, w, h):
    return '<a:xfrm><a:off x="%d" y="%d"/><a:ext cx="%d" cy="%d"/></a:xfrm>' % (x * EMU, y * EMU, w * EMU, h * EMU)


def text(id, paras, x=40, y=40, w=400, h=100, rpr='', style=''):
    body = ''.join('<a:p><a:r><a:rPr lang="ja-JP" sz="2000"%s<a:t>%s</a:t></a:r></a:p>' % ('>%s</a:rPr>' % rpr if rpr else '/>', t) for t in paras)
    return ('<p:sp><p:nvSpPr><p:cNvPr id="%d" name="Text %d"/><p:cNvSpPr txBox="1"/><p:nvPr/></p:nvSpPr><p:spPr>%s<a:prstGeom prst="rect"><a:avLst/></a:prstGeom></p:spPr>%s'
            '<p:txBody><a:bodyPr wrap="square"/><a:lstStyle/>%s</p:txBody></p:sp>') % (id, id, xfrm(x, y, w, h), style, body)


def pic(id, rid, x=300, y=200, w=100, h=100):
    return ('<p:pic><p:nvPicPr><p:cNvPr id="%d" name="Picture %d"/><p:cNvPicPr><a:picLocks noChangeAspect="1"/></p:cNvPicPr><p:nvPr/></p:nvPicPr>'
            '<p:blipFill><a:blip r:embed="%s"/><a:stretch><a:fillRect/></a:stretch></p:blipFill><p:spPr>%s<a:prstGeom prst="rect"><a:avLst/></a:prstGeom></p:spPr></p:pic>') % (id, id, rid, xfrm(x, y, w, h))


def table(id, rows, x=40, y=250, w=400, h=80):
    cols = len(rows[0])
    grid = ''.join('<a:gridCol w="%d"/>' % (w * EMU // cols) for _ in range(cols))
    trs = ''.join('<a:tr h="%d">' % (h * EMU // len(rows)) + ''.join(
        '<a:tc><a:txBody><a:bodyPr/><a:lstStyle/><a:p><a:r><a:rPr lang="ja-JP" sz="1400"/><a:t>%s</a:t></a:r></a:p></a:txBody><a:tcPr/></a:tc>' % c for c in r) + '</a:tr>' for r in rows)
    return ('<p:graphicFrame><p:nvGraphicFramePr><p:cNvPr id="%d" name="Table %d"/><p:cNvGraphicFramePr><a:graphicFrameLocks noGrp="1"/></p:cNvGraphicFramePr><p:nvPr/></p:nvGraphicFramePr>'
            '<p:xfrm><a:off x="%d" y="%d"/><a:ext cx="%d" cy="%d"/></p:xfrm><a:graphic><a:graphicData uri="http://schemas.openxmlformats.org/drawingml/2006/table"><a:tbl><a:tblPr firstRow="1" bandRow="1"/>'
            '<a:tblGrid>%s</a:tblGrid>%s</a:tbl></a:graphicData></a:graphic></p:graphicFrame>') % (id, id, x * EMU, y * EMU, w * EMU, h * EMU, grid, trs)


THEME = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?><a:theme xmlns:a="http://schemas.openxmlformats.org/drawingml/2006/main" name="Office"><a:themeElements>'
         '<a:clrScheme name="Office"><a:dk1><a:sysClr val="windowText" lastClr="000000"/></a:dk1><a:lt1><a:sysClr val="window" lastClr="FFFFFF"/></a:lt1>'
         '<a:dk2><a:srgbClr val="44546A"/></a:dk2><a:lt2><a:srgbClr val="E7E6E6"/></a:lt2><a:accent1><a:srgbClr val="4472C4"/></a:accent1><a:accent2><a:srgbClr val="ED7D31"/></a:accent2>'
         '<a:accent3><a:srgbClr val="A5A5A5"/></a:accent3><a:accent4><a:srgbClr val="FFC000"/></a:accent4><a:accent5><a:srgbClr val="5B9BD5"/></a:accent5><a:accent6><a:srgbClr val="70AD47"/></a:accent6>'
         '<a:hlink><a:srgbClr val="0563C1"/></a:hlink><a:folHlink><a:srgbClr val="954F72"/></a:folHlink></a:clrScheme>'
         '<a:fontScheme name="Office"><a:majorFont><a:latin typeface="Calibri"/><a:ea typeface=""/><a:cs typeface=""/></a:majorFont><a:minorFont><a:latin typeface="Calibri"/><a:ea typeface=""/><a:cs typeface=""/></a:minorFont></a:fontScheme>'
         '<a:fmtScheme name="Office"><a:fillStyleLst><a:solidFill><a:schemeClr val="phClr"/></a:solidFill><a:solidFill><a:schemeClr val="phClr"/></a:solidFill><a:solidFill><a:schemeClr val="phClr"/></a:solidFill></a:fillStyleLst>'
         '<a:lnStyleLst><a:ln w="6350"><a:solidFill><a:schemeClr val="phClr"/></a:solidFill></a:ln><a:ln w="12700"><a:solidFill><a:schemeClr val="phClr"/></a:solidFill></a:ln><a:ln w="19050"><a:solidFill><a:schemeClr val="phClr"/></a:solidFill></a:ln></a:lnStyleLst>'
         '<a:effectStyleLst><a:effectStyle><a:effectLst/></a:effectStyle><a:effectStyle><a:effectLst/></a:effectStyle><a:effectStyle><a:effectLst/></a:effectStyle></a:effectStyleLst>'
         '<a:bgFillStyleLst><a:solidFill><a:schemeClr val="phClr"/></a:solidFill><a:solidFill><a:schemeClr val="phClr"/></a:solidFill><a:solidFill><a:schemeClr val="phClr"/></a:solidFill></a:bgFillStyleLst></a:fmtScheme>'
         '</a:themeElements></a:theme>')
TREE = '<p:nvGrpSpPr><p:cNvPr id="1" name=""/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>'
CLRMAP = 'bg1="lt1" tx1="dk1" bg2="lt2" tx2="dk2" accent1="accent1" accent2="accent2" accent3="accent3" accent4="accent4" accent5="accent5" accent6="accent6" hlink="hlink" folHlink="folHlink"'


def deck(path, slides, comment=False):
    """slides: list of (shape xml, {rId: (type, name, bytes)})"""
    z = zipfile.ZipFile(path, 'w', zipfile.ZIP_DEFLATED)
    over = [('/ppt/presentation.xml', CT + 'presentationml.presentation.main+xml'), ('/ppt/slideMasters/slideMaster1.xml', CT + 'presentationml.slideMaster+xml'),
            ('/ppt/slideLayouts/slideLayout1.xml', CT + 'presentationml.slideLayout+xml'), ('/ppt/theme/theme1.xml', CT + 'theme+xml')]
    pr = [('rId1', RT + 'slideMaster', 'slideMasters/slideMaster1.xml'), ('rId2', RT + 'theme', 'theme/theme1.xml')]
    ids = ''
    for n, (shapes, extra) in enumerate(slides, 1):
        over.append(('/ppt/slides/slide%d.xml' % n, CT + 'presentationml.slide+xml'))
        pr.append(('rId%d' % (n + 2), RT + 'slide', 'slides/slide%d.xml' % n))
        ids += '<p:sldId id="%d" r:id="rId%d"/>' % (255 + n, n + 2)
        sr = [('rId1', RT + 'slideLayout', '../slideLayouts/slideLayout1.xml')]
        for rid, (typ, name, data, *sub) in sorted(extra.items()):
            sr.append((rid, typ if ':' in typ else RT + typ, '../' + name))
            for part, data in [(name, data)] + [(p[2][3:], p[3]) for p in (sub[0] if sub else [])]:
                if 'ppt/' + part not in z.namelist():
                    z.writestr('ppt/' + part, data)
                    if part in PARTCT: over.append(('/ppt/' + part, PARTCT[part]))
            if sub:
                z.writestr('ppt/%s/_rels/%s.rels' % tuple(name.rsplit('/', 1)), rels([i[:3] for i in sub[0]]))
        if comment and n == 1:
            sr.append(('rId99', RT + 'comments', '../comments/comment1.xml'))
            over.append(('/ppt/comments/comment1.xml', CT + 'presentationml.comments+xml'))
            z.writestr('ppt/comments/comment1.xml', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><p:cmLst %s><p:cm authorId="0" dt="2026-01-01T00:00:00" idx="1"><p:pos x="10" y="10"/><p:text>check this</p:text></p:cm></p:cmLst>' % P)
        z.writestr('ppt/slides/slide%d.xml' % n, '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><p:sld %s><p:cSld><p:spTree>%s%s</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sld>' % (P, TREE, shapes))
        z.writestr('ppt/slides/_rels/slide%d.xml.rels' % n, rels(sr))
    if comment:
        over.append(('/ppt/commentAuthors.xml', CT + 'presentationml.commentAuthors+xml'))
        pr.append(('rId98', RT + 'commentAuthors', 'commentAuthors.xml'))
        z.writestr('ppt/commentAuthors.xml', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><p:cmAuthorLst %s><p:cmAuthor id="0" name="tester" initials="t" lastIdx="1" clrIdx="0"/></p:cmAuthorLst>' % P)
    z.writestr('[Content_Types].xml', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><Types xmlns="http://schemas.openxmlformats.org/package/2006/content-types">'
               '<Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml"/><Default Extension="xml" ContentType="application/xml"/><Default Extension="png" ContentType="image/png"/>'
               + ''.join('<Override PartName="%s" ContentType="%s"/>' % o for o in over) + '</Types>')
    z.writestr('_rels/.rels', rels([('rId1', RT + 'officeDocument', 'ppt/presentation.xml')]))
    z.writestr('ppt/presentation.xml', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><p:presentation %s><p:sldMasterIdLst><p:sldMasterId id="2147483648" r:id="rId1"/></p:sldMasterIdLst>'
               '<p:sldIdLst>%s</p:sldIdLst><p:sldSz cx="9144000" cy="6858000"/><p:notesSz cx="6858000" cy="9144000"/></p:presentation>' % (P, ids))
    z.writestr('ppt/_rels/presentation.xml.rels', rels(pr))
    z.writestr('ppt/slideMasters/slideMaster1.xml', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><p:sldMaster %s><p:cSld><p:bg><p:bgRef idx="1001"><a:schemeClr val="bg1"/></p:bgRef></p:bg><p:spTree>%s</p:spTree></p:cSld>'
               '<p:clrMap %s/><p:sldLayoutIdLst><p:sldLayoutId id="2147483649" r:id="rId1"/></p:sldLayoutIdLst></p:sldMaster>' % (P, TREE, CLRMAP))
    z.writestr('ppt/slideMasters/_rels/slideMaster1.xml.rels', rels([('rId1', RT + 'slideLayout', '../slideLayouts/slideLayout1.xml'), ('rId2', RT + 'theme', '../theme/theme1.xml')]))
    z.writestr('ppt/slideLayouts/slideLayout1.xml', '<?xml version="1.0" encoding="UTF-8" standalone="yes"?><p:sldLayout %s type="blank"><p:cSld name="Blank"><p:spTree>%s</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>' % (P, TREE))
    z.writestr('ppt/slideLayouts/_rels/slideLayout1.xml.rels', rels([('rId1', RT + 'slideMaster', '../slideMasters/slideMaster1.xml')]))
    z.writestr('ppt/theme/theme1.xml', THEME)
    z.close()


RED, BLUE = png(255, 0, 0), png(0, 0, 255)
PARTCT = {}
C = 'xmlns:c="http://schemas.openxmlformats.org/drawingml/2006/chart" xmlns:a="http://schemas.openxmlformats.org/drawingml/2006/main" xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships"'
DG = 'xmlns:dgm="http://schemas.openxmlformats.org/drawingml/2006/diagram" xmlns:a="http://schemas.openxmlformats.org/drawingml/2006/main" xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships"'
X = '<?xml version="1.0" encoding="UTF-8" standalone="yes"?>'


def frame(id, name, uri, inner, x=40, y=250, w=400, h=200):
    return ('<p:graphicFrame><p:nvGraphicFramePr><p:cNvPr id="%d" name="%s %d"/><p:cNvGraphicFramePr/><p:nvPr/></p:nvGraphicFramePr>'
            '<p:xfrm><a:off x="%d" y="%d"/><a:ext cx="%d" cy="%d"/></p:xfrm><a:graphic><a:graphicData uri="%s">%s</a:graphicData></a:graphic></p:graphicFrame>') % (id, name, id, x * EMU, y * EMU, w * EMU, h * EMU, uri, inner)


def chart(n, series, ref=False, x=None):
    """A graphicFrame with a bar chart part chart<n>.xml; series: [(name, [values])]; ref: sheet references, series and chart-space shape properties"""
    lit = '<c:val><c:numLit><c:ptCount val="%d"/>%s</c:numLit></c:val>'
    if ref:
        lit = '<c:spPr><a:solidFill><a:srgbClr val="4472C4"/></a:solidFill></c:spPr><c:val><c:numRef><c:f>Sheet1!$B$2</c:f><c:numCache><c:ptCount val="%d"/>%s</c:numCache></c:numRef></c:val>'
    ser = ''.join(('<c:ser><c:idx val="%d"/><c:order val="%d"/><c:tx><c:v>%s</c:v></c:tx>' + lit + '</c:ser>') % (
        i, i, nm, len(v), ''.join('<c:pt idx="%d"><c:v>%s</c:v></c:pt>' % (j, x) for j, x in enumerate(v))) for i, (nm, v) in enumerate(series))
    part = (X + '<c:chartSpace %s><c:chart><c:plotArea><c:layout/><c:barChart><c:barDir val="col"/><c:grouping val="clustered"/>%s<c:axId val="1"/><c:axId val="2"/></c:barChart>'
            '<c:catAx><c:axId val="1"/><c:scaling><c:orientation val="minMax"/></c:scaling><c:delete val="0"/><c:axPos val="b"/><c:crossAx val="2"/></c:catAx>'
            '<c:valAx><c:axId val="2"/><c:scaling><c:orientation val="minMax"/></c:scaling><c:delete val="0"/><c:axPos val="l"/><c:crossAx val="1"/></c:valAx></c:plotArea></c:chart>%s</c:chartSpace>') % (C, ser, '<c:spPr><a:noFill/></c:spPr>' if ref else '')
    PARTCT['charts/chart%d.xml' % n] = CT + 'drawingml.chart+xml'
    xml = frame(2 + n, 'Chart', 'http://schemas.openxmlformats.org/drawingml/2006/chart',
                '<c:chart xmlns:c="http://schemas.openxmlformats.org/drawingml/2006/chart" r:id="rId%d"/>' % (10 + n), 40 + 450 * (n - 1) if x is None else x, 200, 300, 200)
    return xml, {'rId%d' % (10 + n): ('chart', 'charts/chart%d.xml' % n, part)}


def smartart(nodes, image=None):
    """A SmartArt graphicFrame: data/layout/quickStyle/colors/drawing parts; nodes: texts, image: png bytes in the first node"""
    pts = '<dgm:pt modelId="0" type="doc"><dgm:prSet/><dgm:spPr/><dgm:t><a:bodyPr/><a:lstStyle/><a:p><a:endParaRPr lang="ja-JP"/></a:p></dgm:t></dgm:pt>'
    pts += ''.join('<dgm:pt modelId="%d"><dgm:prSet/><dgm:spPr>%s</dgm:spPr><dgm:t><a:bodyPr/><a:lstStyle/><a:p><a:r><a:rPr lang="ja-JP"/><a:t>%s</a:t></a:r></a:p></dgm:t></dgm:pt>' % (
        i, '<a:blipFill><a:blip r:embed="rId1"/><a:stretch><a:fillRect/></a:stretch></a:blipFill>' if image and i == 1 else '', t) for i, t in enumerate(nodes, 1))
    cxn = ''.join('<dgm:cxn modelId="%d" srcId="0" destId="%d" srcOrd="%d" destOrd="0"/>' % (100 + i, i, i - 1) for i in range(1, len(nodes) + 1))
    data = X + '<dgm:dataModel %s><dgm:ptLst>%s</dgm:ptLst><dgm:cxnLst>%s</dgm:cxnLst><dgm:bg/><dgm:whole/><dgm:extLst><a:ext uri="http://schemas.microsoft.com/office/drawing/2008/diagram"><dsp:dataModelExt xmlns:dsp="http://schemas.microsoft.com/office/drawing/2008/diagram" relId="rId24"/></a:ext></dgm:extLst></dgm:dataModel>' % (DG, pts, cxn)
    dsp = X + ('<dsp:drawing xmlns:dsp="http://schemas.microsoft.com/office/drawing/2008/diagram" xmlns:a="http://schemas.openxmlformats.org/drawingml/2006/main" xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships"><dsp:spTree><dsp:nvGrpSpPr><dsp:cNvPr id="0" name=""/><dsp:cNvGrpSpPr/></dsp:nvGrpSpPr><dsp:grpSpPr/>%s</dsp:spTree></dsp:drawing>' % ''.join(
        '<dsp:sp modelId="{%d}"><dsp:nvSpPr><dsp:cNvPr id="0" name=""/><dsp:cNvSpPr/></dsp:nvSpPr><dsp:spPr><a:xfrm><a:off x="%d" y="0"/><a:ext cx="1200000" cy="900000"/></a:xfrm><a:prstGeom prst="rect"><a:avLst/></a:prstGeom>%s</dsp:spPr>'
        '<dsp:txBody><a:bodyPr/><a:lstStyle/><a:p><a:r><a:rPr lang="ja-JP" sz="1400"/><a:t>%s</a:t></a:r></a:p></dsp:txBody><dsp:txXfrm><a:off x="%d" y="0"/><a:ext cx="1200000" cy="900000"/></dsp:txXfrm></dsp:sp>' % (
            i, i * 1300000, '<a:blipFill><a:blip r:embed="rId1"/><a:stretch><a:fillRect/></a:stretch></a:blipFill>' if image and i == 0 else '<a:solidFill><a:srgbClr val="4472C4"/></a:solidFill>', t, i * 1300000) for i, t in enumerate(nodes)))
    sub = [('rId1', RT + 'image', '../media/sa.png', image)] if image else []
    parts = {'rId20': ('diagramData', 'diagrams/data1.xml', data, sub), 'rId21': ('diagramLayout', 'diagrams/layout1.xml', X + '<dgm:layoutDef %s uniqueId="urn:microsoft.com/office/officeart/2005/8/layout/default"><dgm:layoutNode name="diagram"/></dgm:layoutDef>' % DG),
             'rId22': ('diagramQuickStyle', 'diagrams/quickStyle1.xml', X + '<dgm:styleDef %s uniqueId="urn:microsoft.com/office/officeart/2005/8/quickstyle/simple1"/>' % DG),
             'rId23': ('diagramColors', 'diagrams/colors1.xml', X + '<dgm:colorsDef %s uniqueId="urn:microsoft.com/office/officeart/2005/8/colors/accent1_2"/>' % DG),
             'rId24': ('http://schemas.microsoft.com/office/2007/relationships/diagramDrawing', 'diagrams/drawing1.xml', dsp, sub)}
    for k, ct in [('data', 'diagramData'), ('layout', 'diagramLayout'), ('quickStyle', 'diagramStyle'), ('colors', 'diagramColors')]:
        PARTCT['diagrams/%s1.xml' % k] = CT + 'drawingml.%s+xml' % ct
    PARTCT['diagrams/drawing1.xml'] = 'application/vnd.ms-office.drawingml.diagramDrawing+xml'
    return frame(2, 'SmartArt', 'http://schemas.openxmlformats.org/drawingml/2006/diagram',
                 '<dgm:relIds xmlns:dgm="http://schemas.openxmlformats.org/drawingml/2006/diagram" r:dm="rId20" r:lo="rId21" r:qs="rId22" r:cs="rId23"/>', 40, 150, 400, 100), parts


def group(inner, x=40, y=150):
    return ('<p:grpSp><p:nvGrpSpPr><p:cNvPr id="9" name="Group 9"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr><a:xfrm><a:off x="%d" y="%d"/><a:ext cx="%d" cy="%d"/>'
            '<a:chOff x="0" y="0"/><a:chExt cx="%d" cy="%d"/></a:xfrm></p:grpSpPr>%s</p:grpSp>') % (x * EMU, y * EMU, 400 * EMU, 200 * EMU, 400 * EMU, 200 * EMU, inner)


def merge(d, *more):
    for m in more: d = dict(d, **m)
    return d
IMG = lambda name, data: {'rId2': ('image', 'media/' + name, data)}

if __name__ == '__main__':
    deck('basic.pptx', [(text(2, ['Hello world']) + table(3, [['a', 'b'], ['c', 'd']]), {}),
                        (pic(2, 'rId2'), IMG('image1.png', RED))], comment=True)
    deck('text_old.pptx', [(text(2, ['The quick brown fox', 'second line']) + text(3, ['box'], 40, 300, 200, 50), {}), (text(2, ['Slide two']), {})])
    deck('text_new.pptx', [(text(2, ['The quick red fox', 'added line', 'second line']) + text(3, ['box'], 100, 320, 260, 50), {}), (text(2, ['Slide two']), {})])
    deck('slides_old.pptx', [(text(2, ['Alpha slide text']), {}), (text(2, ['Beta slide text']), {}), (text(2, ['Gamma slide text']), {})])
    deck('slides_new.pptx', [(text(2, ['Gamma slide text']), {}), (text(2, ['Alpha slide text']), {}), (text(2, ['Zzz 9876 xyz!']), {})])
    topics = ['Apple pie recipe', 'Bicycle repair guide', 'Cloud storage plan', 'Desert travel notes', 'Electric guitar setup', 'Forest hiking map']
    deck('order_old.pptx', [(text(2, [t]), {}) for t in topics])
    deck('order_new.pptx', [(text(2, [topics[i]]), {}) for i in (0, 2, 5, 3, 4, 1)])
    outline = '<a:ln w="9525"><a:solidFill><a:srgbClr val="000000"/></a:solidFill></a:ln>'
    style = lambda fill: '<p:style><a:lnRef idx="2"><a:schemeClr val="accent1"/></a:lnRef><a:fillRef idx="1">%s</a:fillRef><a:effectRef idx="0"><a:schemeClr val="accent1"/></a:effectRef><a:fontRef idx="minor"><a:schemeClr val="lt1"/></a:fontRef></p:style>' % fill
    deck('blank_old.pptx', [(text(2, ['Outlined text'], rpr=outline) + text(3, ['Styled box'], 40, 300, 200, 50, style=style('<a:srgbClr val="FF0000"/>')), {}), ('', {})])
    deck('blank_new.pptx', [(text(2, ['Outlined words'], rpr=outline) + text(3, ['Styled box'], 40, 300, 200, 50, style=style('<a:schemeClr val="accent1"/>')), {}), ('', {})])
    deck('empty.pptx', [])
    two = {'rId2': ('image', 'media/image1.png', RED), 'rId3': ('image', 'media/image2.png', BLUE)}
    pics = lambda *p: ''.join(pic(i + 2, 'rId%d' % (i + 2), *xy) for i, xy in enumerate(p))
    deck('pics_old.pptx', [(pics((40, 100), (200, 100)), two), (pics((40, 100), (200, 100)), two), (pic(2, 'rId2', 40, 100), IMG('image1.png', RED)), (pics((40, 100), (200, 300)), two)])
    deck('pics_new.pptx', [(pics((40, 100)) + pic(3, 'rId2', 200, 100), two), (pics((80, 160), (200, 100, 160, 160)), two), (pics((40, 100), (200, 300)), two), (pic(2, 'rId2', 40, 100), IMG('image1.png', RED))])
    tbl = [['Name', 'Qty'], ['apple', '3'], ['pear', '5']]
    deck('tables_old.pptx', [(table(3, tbl), {}), (table(3, tbl), {}), (table(3, [tbl[0], tbl[1], ['kiwi', '1']], y=40) + table(4, [tbl[0], tbl[1], ['pear', '6']]), {})])
    deck('tables_new.pptx', [(table(3, [['Name', 'Qty'], ['apple', '4'], ['kiwi', '7'], ['pear', '5']]), {}), (table(3, [tbl[0], tbl[1]]).replace('<a:tc>', '<a:tc gridSpan="2">', 1).replace('<a:tc>', '<a:tc hMerge="1">', 1), {}), (table(3, tbl), {})])
    c1, c2 = chart(1, [('Sales', [3, 5])]), chart(2, [('Cost', [1, 2])])
    r1, r2 = chart(3, [('North', [1, 2]), ('South', [3, 4])], True, 40), chart(3, [('North', [1, 2]), ('West', [3, 4])], True, 40)
    c4 = chart(4, [('Added', [5, 6])], x=40)
    PARTCT['embeddings/oleObject1.bin'] = CT + 'oleObject'
    obj = frame(5, 'Object', 'http://schemas.openxmlformats.org/presentationml/2006/ole', '<p:oleObj r:id="rId30" progId="Package" name="Package"><p:embed/></p:oleObj>', 40, 150, 100, 100)
    deck('charts_old.pptx', [(c1[0] + c2[0], merge(c1[1], c2[1])), r1, (text(2, ['Chart below'], y=40), {}), (text(2, ['Object below'], y=40) + obj, {'rId30': ('oleObject', 'embeddings/oleObject1.bin', b'embedded object')})])
    c3 = chart(1, [('Revenue', [3, 8])])
    deck('charts_new.pptx', [(c3[0] + c2[0], merge(c3[1], c2[1])), r2, (text(2, ['Chart below'], y=40) + c4[0], c4[1]), (text(2, ['Object below'], y=40), {})])
    deck('smartart_old.pptx', [smartart(['Plan', 'Do'], RED)])
    deck('smartart_new.pptx', [smartart(['Plan', 'Act', 'Check'], BLUE)])
    deck('group_old.pptx', [(group(text(4, ['inside group'], 0, 0, 200, 50) + text(5, ['second member'], 200, 100, 200, 50)), {})])
    deck('group_new.pptx', [(group(text(4, ['inside the group'], 0, 0, 200, 50) + text(5, ['second member'], 200, 100, 200, 50)), {})])
    with open('broken.pptx', 'wb') as f:
        f.write(b'this is not a zip package')
