<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:template match="/invoice">
    <fo:root>
      <fo:layout-master-set>
        <fo:simple-page-master master-name="A4" page-width="210mm" page-height="297mm" margin="20mm">
          <fo:region-body/>
        </fo:simple-page-master>
      </fo:layout-master-set>
      <fo:page-sequence master-reference="A4">
        <fo:flow flow-name="xsl-region-body">
          <fo:block font-size="18pt">Invoice <xsl:value-of select="@number"/></fo:block>
          <fo:block><xsl:value-of select="customer"/></fo:block>
          <xsl:for-each select="item">
            <fo:block><xsl:value-of select="."/>: <xsl:value-of select="@price"/></fo:block>
          </xsl:for-each>
          <fo:block font-weight="bold">Total: <xsl:value-of select="sum(item/@price)"/></fo:block>
        </fo:flow>
      </fo:page-sequence>
    </fo:root>
  </xsl:template>
</xsl:stylesheet>
