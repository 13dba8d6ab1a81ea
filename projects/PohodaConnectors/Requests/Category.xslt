<?xml version="1.0" encoding="utf-8"?>
<!-- Request for POHODA's tree of internet categories. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension"
  xmlns:dat="http://www.stormware.cz/schema/data.xsd" xmlns:lst="http://www.stormware.cz/schema/list.xsd" exclude-result-prefixes="ext">
  <xsl:template match="/">
    <dat:dataPack id="Category" ico="{ext:GetPreferenceValue('Ico')}" application="ValleTra" version="1.0" note="">
      <dat:dataPackItem id="Category" version="1.0">
        <lst:listCategoryRequest version="1.0" categoryVersion="1.0">
          <lst:requestCategory />
        </lst:listCategoryRequest>
      </dat:dataPackItem>
    </dat:dataPack>
  </xsl:template>
</xsl:stylesheet>
