<?xml version="1.0" encoding="utf-8"?>
<!-- The storages of POHODA's stock list (paths like "Zboží/Nářadí") to the shop's LEVEL data, once each, as departments under
     the shop's store level (unique ID Store). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension"
  xmlns:lst="http://www.stormware.cz/schema/list.xsd" xmlns:stk="http://www.stormware.cz/schema/stock.xsd"
  xmlns:typ="http://www.stormware.cz/schema/type.xsd" exclude-result-prefixes="ext lst stk typ">
  <xsl:template match="/">
    <DATA Mode="{ext:GetModeAsXmlModeValue()}">
      <xsl:for-each select="//stk:storage/typ:ids[ext:IsValueNotUse('Levels', string(.))]">
        <xsl:variable name="id" select="ext:TranslateExternalID(string(.))" />
        <LEVEL UniqueID="{$id}" TransferMode="{ext:CreateTransferRecord($id, string(.), string(.), '', 'Success')}">
          <NAME><xsl:value-of select="." /></NAME>
          <PARENT>Store</PARENT>
        </LEVEL>
      </xsl:for-each>
    </DATA>
  </xsl:template>
</xsl:stylesheet>
