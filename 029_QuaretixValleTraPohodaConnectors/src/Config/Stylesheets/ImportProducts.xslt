<?xml version="1.0" encoding="utf-8"?>
<!-- POHODA's stock list to the shop's PRODUCT data (code, name, selling price, count in stock). A product's
     level (LEVELS/LEVEL/ID) is its internet category, or its storage when the preference UseStorageTreeAsLevels is on. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension"
  xmlns:lst="http://www.stormware.cz/schema/list.xsd" xmlns:stk="http://www.stormware.cz/schema/stock.xsd"
  xmlns:typ="http://www.stormware.cz/schema/type.xsd" exclude-result-prefixes="ext lst stk typ">
  <xsl:template match="/">
    <xsl:variable name="storageTree" select="ext:ToLower(ext:GetPreferenceValue('UseStorageTreeAsLevels')) = 'true'" />
    <DATA Mode="{ext:GetModeAsXmlModeValue()}">
      <xsl:for-each select="//lst:stock/stk:stockHeader">
        <xsl:variable name="id" select="ext:TranslateExternalID(string(stk:id))" />
        <PRODUCT UniqueID="{$id}" TransferMode="{ext:CreateTransferRecord($id, string(stk:id), string(stk:code), '', 'Success')}">
          <CODE><xsl:value-of select="stk:code" /></CODE>
          <NAME><xsl:value-of select="stk:name" /></NAME>
          <PRICE><xsl:value-of select="stk:sellingPrice" /></PRICE>
          <STOCK><xsl:value-of select="stk:count" /></STOCK>
          <xsl:variable name="level">
            <xsl:choose>
              <xsl:when test="$storageTree"><xsl:value-of select="ext:TranslateExternalID(string(stk:storage/typ:ids), 'Levels')" /></xsl:when>
              <xsl:when test="stk:categories/stk:idCategory != ''"><xsl:value-of select="ext:TranslateExternalID(string(stk:categories/stk:idCategory), 'Levels')" /></xsl:when>
            </xsl:choose>
          </xsl:variable>
          <xsl:if test="$level != ''"><LEVELS><LEVEL><ID><xsl:value-of select="$level" /></ID></LEVEL></LEVELS></xsl:if>
        </PRODUCT>
      </xsl:for-each>
    </DATA>
  </xsl:template>
</xsl:stylesheet>
