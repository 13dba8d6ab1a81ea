<?xml version="1.0" encoding="utf-8"?>
<!-- Request for POHODA's stock list; the filter follows the preference ProductImportRequestType (All, Internet, Storage). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension"
  xmlns:dat="http://www.stormware.cz/schema/data.xsd" xmlns:lst="http://www.stormware.cz/schema/list.xsd"
  xmlns:ftr="http://www.stormware.cz/schema/filter.xsd" xmlns:typ="http://www.stormware.cz/schema/type.xsd" exclude-result-prefixes="ext">
  <xsl:template match="/">
    <xsl:variable name="type" select="ext:GetProductImportRequestType()" />
    <dat:dataPack id="Stock" ico="{ext:GetPreferenceValue('Ico')}" application="ValleTra" version="1.0" note="">
      <dat:dataPackItem id="Stock" version="1.0">
        <lst:listStockRequest version="1.0" stockVersion="1.0">
          <lst:requestStock>
            <xsl:if test="$type = 'Internet'">
              <ftr:filter><ftr:internet>true</ftr:internet></ftr:filter>
            </xsl:if>
            <xsl:if test="$type = 'Storage'">
              <ftr:filter><ftr:storage><typ:ids><xsl:value-of select="ext:GetProductImportRequestValue()" /></typ:ids></ftr:storage></ftr:filter>
            </xsl:if>
          </lst:requestStock>
        </lst:listStockRequest>
      </dat:dataPackItem>
    </dat:dataPack>
  </xsl:template>
</xsl:stylesheet>
