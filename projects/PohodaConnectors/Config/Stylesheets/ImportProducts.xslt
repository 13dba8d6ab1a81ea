<?xml version="1.0" encoding="utf-8"?>
<!-- POHODA's stock list to the shop's PRODUCT data (code, name, count in stock, the shop's VAT rate of its
     selling VAT rate type, its prices: the selling price, external code sellingPrice, and each item of its
     stockPriceItem, by the price list's ids, in every shop price list PricelistMapping names). A product's level
     (LEVELS/LEVEL/ID) is its internet category, or its storage when the preference UseStorageTreeAsLevels is on.
     A stock item whose VAT rate type or one of whose price lists has no mapping fails alone (its transfer
     record), the others go. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension"
  xmlns:lst="http://www.stormware.cz/schema/list.xsd" xmlns:stk="http://www.stormware.cz/schema/stock.xsd"
  xmlns:typ="http://www.stormware.cz/schema/type.xsd" exclude-result-prefixes="ext lst stk typ">
  <xsl:template match="/">
    <xsl:variable name="storageTree" select="ext:ToLower(ext:GetPreferenceValue('UseStorageTreeAsLevels')) = 'true'" />
    <DATA Mode="{ext:GetModeAsXmlModeValue()}">
      <xsl:for-each select="//lst:stock/stk:stockHeader">
        <xsl:variable name="id" select="ext:TranslateExternalID(string(stk:id))" />
        <xsl:variable name="prices" select="../stk:stockPriceItem/stk:stockPrice" />
        <xsl:variable name="unmapped" select="$prices/typ:ids[not(ext:CanTranslateExternalPricelistType(string(.)))]" />
        <xsl:choose>
        <xsl:when test="not(ext:CanTranslateExternalRateType(string(stk:sellingRateVAT)))">
          <xsl:value-of select="substring(ext:CreateTransferRecord($id, string(stk:id), string(stk:code), concat('VAT ', stk:sellingRateVAT), 'Failed'), 1, 0)" />
        </xsl:when>
        <xsl:when test="not(ext:CanTranslateExternalPricelistType('sellingPrice'))">
          <xsl:value-of select="substring(ext:CreateTransferRecord($id, string(stk:id), string(stk:code), 'Pricelist sellingPrice', 'Failed'), 1, 0)" />
        </xsl:when>
        <xsl:when test="$unmapped">
          <xsl:value-of select="substring(ext:CreateTransferRecord($id, string(stk:id), string(stk:code), concat('Pricelist ', $unmapped), 'Failed'), 1, 0)" />
        </xsl:when>
        <xsl:otherwise>
        <PRODUCT UniqueID="{$id}" TransferMode="{ext:CreateTransferRecord($id, string(stk:id), string(stk:code), '', 'Success')}">
          <CODE><xsl:value-of select="stk:code" /></CODE>
          <NAME><xsl:value-of select="stk:name" /></NAME>
          <xsl:variable name="sellingPrice" select="stk:sellingPrice" />
          <PRICES>
            <xsl:for-each select="ext:TranslateExternalPricelistType('sellingPrice')">
              <PRICE><PRICELIST><xsl:value-of select="." /></PRICELIST><VALUE><xsl:value-of select="$sellingPrice" /></VALUE></PRICE>
            </xsl:for-each>
            <xsl:for-each select="$prices">
              <xsl:variable name="price" select="typ:price" />
              <xsl:for-each select="ext:TranslateExternalPricelistType(string(typ:ids))">
                <PRICE><PRICELIST><xsl:value-of select="." /></PRICELIST><VALUE><xsl:value-of select="$price" /></VALUE></PRICE>
              </xsl:for-each>
            </xsl:for-each>
          </PRICES>
          <STOCK><xsl:value-of select="stk:count" /></STOCK>
          <VAT><xsl:value-of select="ext:TranslateExternalRateType(string(stk:sellingRateVAT))" /></VAT>
          <xsl:variable name="level">
            <xsl:choose>
              <xsl:when test="$storageTree"><xsl:value-of select="ext:TranslateExternalID(string(stk:storage/typ:ids), 'Levels')" /></xsl:when>
              <xsl:when test="stk:categories/stk:idCategory != ''"><xsl:value-of select="ext:TranslateExternalID(string(stk:categories/stk:idCategory), 'Levels')" /></xsl:when>
            </xsl:choose>
          </xsl:variable>
          <xsl:if test="$level != ''"><LEVELS><LEVEL><ID><xsl:value-of select="$level" /></ID></LEVEL></LEVELS></xsl:if>
        </PRODUCT>
        </xsl:otherwise>
        </xsl:choose>
      </xsl:for-each>
    </DATA>
  </xsl:template>
</xsl:stylesheet>
