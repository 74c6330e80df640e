<?xml version="1.0" encoding="utf-8"?>
<!-- The article data sheet: turns the data of EcrionStructureConverter into XSL-FO. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:template match="/Data">
    <fo:root font-family="Arial" font-size="9pt">
      <fo:layout-master-set>
        <fo:simple-page-master master-name="page" page-width="210mm" page-height="297mm" margin="15mm">
          <fo:region-body margin-top="35mm" margin-bottom="20mm"/>
          <fo:region-before extent="30mm"/>
          <fo:region-after extent="15mm"/>
        </fo:simple-page-master>
      </fo:layout-master-set>
      <fo:page-sequence master-reference="page">
        <fo:static-content flow-name="xsl-region-before">
          <fo:table table-layout="fixed" width="100%">
            <fo:table-column column-width="70mm"/>
            <fo:table-column column-width="proportional-column-width(1)"/>
            <fo:table-body>
              <fo:table-row>
                <fo:table-cell>
                  <fo:block><xsl:apply-templates select="ManufLogo"/></fo:block>
                </fo:table-cell>
                <fo:table-cell text-align="right">
                  <fo:block font-size="12pt" font-weight="bold"><xsl:value-of select="ManufName"/></fo:block>
                  <fo:block linefeed-treatment="preserve"><xsl:value-of select="ManufAdress"/></fo:block>
                  <fo:block><xsl:value-of select="ManufMail"/></fo:block>
                  <fo:block><xsl:value-of select="ManufWeb"/></fo:block>
                </fo:table-cell>
              </fo:table-row>
            </fo:table-body>
          </fo:table>
        </fo:static-content>
        <fo:static-content flow-name="xsl-region-after">
          <fo:block font-size="7pt"><xsl:value-of select="NoticeDesign"/></fo:block>
          <fo:block font-size="7pt"><xsl:value-of select="ManufNoticeDial"/></fo:block>
          <fo:block font-size="7pt"><xsl:value-of select="Date"/></fo:block>
        </fo:static-content>
        <fo:flow flow-name="xsl-region-body">
          <fo:block/>
          <xsl:apply-templates select="ArticleList/Article"/>
        </fo:flow>
      </fo:page-sequence>
    </fo:root>
  </xsl:template>

  <xsl:template match="ManufLogo">
    <fo:external-graphic src="url('{.}')" width="70mm" height="30mm" content-width="scale-down-to-fit" content-height="scale-down-to-fit"/>
  </xsl:template>

  <xsl:template match="Picture">
    <fo:block><fo:external-graphic src="url('{.}')"/></fo:block>
  </xsl:template>

  <xsl:template match="Article">
    <fo:block break-before="page">
      <fo:block font-size="25pt" space-after="5mm"><xsl:value-of select="Name"/></fo:block>
      <fo:table table-layout="fixed" width="100%">
        <fo:table-column column-width="95mm"/>
        <fo:table-column column-width="proportional-column-width(1)"/>
        <fo:table-body>
          <fo:table-row>
            <fo:table-cell>
              <fo:block><xsl:apply-templates select="Picture"/></fo:block>
            </fo:table-cell>
            <fo:table-cell>
              <fo:block linefeed-treatment="preserve"><xsl:value-of select="Description"/></fo:block>
              <xsl:if test="SizeX">
                <fo:block space-before="3mm"><xsl:value-of select="concat(/Data/Dimension, ' ', SizeX, ' x ', SizeY, ' x ', SizeZ)"/></fo:block>
              </xsl:if>
              <xsl:for-each select="Ldc">
                <fo:block space-before="5mm"><fo:external-graphic src="url('{.}')"/></fo:block>
                <fo:block font-style="italic"><xsl:value-of select="../NoticeLdcDescription"/></fo:block>
              </xsl:for-each>
            </fo:table-cell>
          </fo:table-row>
        </fo:table-body>
      </fo:table>
      <xsl:if test="Equipment">
        <fo:block space-before="5mm" font-weight="bold"><xsl:value-of select="EquipmentHeadline"/></fo:block>
        <xsl:for-each select="Equipment">
          <fo:block><xsl:value-of select="."/></fo:block>
        </xsl:for-each>
      </xsl:if>
      <xsl:for-each select="Lamp">
        <fo:block space-before="1mm">
          <xsl:value-of select="Name"/>
          <xsl:if test="Power"><xsl:value-of select="concat(': ', Power, ' W, ', Flux, ' lm')"/></xsl:if>
        </fo:block>
      </xsl:for-each>
      <xsl:for-each select="NoticeDescription | NoticeEquipment">
        <fo:block space-before="3mm" font-style="italic"><xsl:value-of select="."/></fo:block>
      </xsl:for-each>
    </fo:block>
  </xsl:template>
</xsl:stylesheet>
