<?xml version="1.0" encoding="utf-8"?>
<!-- POHODA's internet categories to the shop's LEVEL data, each under its parent category, as the designer makes
     sub-levels: a top category under the shop's store level (unique ID Store) as a department (TYPE 0), its
     sub-categories as categorizations (TYPE 2), theirs as categories (TYPE 1). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension"
  xmlns:ctg="http://www.stormware.cz/schema/category.xsd" exclude-result-prefixes="ext ctg">
  <xsl:template match="/">
    <DATA Mode="{ext:GetModeAsXmlModeValue()}">
      <xsl:for-each select="//ctg:category">
        <xsl:variable name="id" select="ext:TranslateExternalID(string(ctg:id))" />
        <LEVEL UniqueID="{$id}" TransferMode="{ext:CreateTransferRecord($id, string(ctg:id), string(ctg:name), '', 'Success')}">
          <NAME><xsl:value-of select="ctg:name" /></NAME>
          <xsl:choose>
            <xsl:when test="../../self::ctg:category">
              <PARENT><xsl:value-of select="ext:TranslateExternalID(string(../../ctg:id))" /></PARENT>
              <TYPE><xsl:choose><xsl:when test="../../../../self::ctg:category">1</xsl:when><xsl:otherwise>2</xsl:otherwise></xsl:choose></TYPE>
            </xsl:when>
            <xsl:otherwise><PARENT>Store</PARENT><TYPE>0</TYPE></xsl:otherwise>
          </xsl:choose>
        </LEVEL>
      </xsl:for-each>
    </DATA>
  </xsl:template>
</xsl:stylesheet>
