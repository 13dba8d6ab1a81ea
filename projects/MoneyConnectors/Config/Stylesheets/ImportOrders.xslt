<?xml version="1.0" encoding="utf-8"?>
<!-- Money's received orders (SeznamObjPrij) to the shop's ORDER data; the customer is found by the firm's relation (its GUID).
     An order of a firm that has no relation (its import failed) fails alone. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension" exclude-result-prefixes="ext">
  <xsl:template match="/MoneyData">
    <DATA Mode="{ext:GetModeAsXmlModeValue()}">
      <xsl:for-each select="SeznamObjPrij/ObjPrij">
        <xsl:choose>
        <xsl:when test="not(ext:ExistsExternalID(string(DodOdb/GUID), 'Customers'))">
          <xsl:value-of select="substring(ext:CreateTransferRecord('', string(ID), string(Doklad), concat('ACCOUNT ', DodOdb/GUID), 'Failed'), 1, 0)" />
        </xsl:when>
        <xsl:otherwise>
        <xsl:variable name="id" select="ext:TranslateExternalID(string(ID))" />
        <ORDER UniqueID="{$id}" TransferMode="{ext:CreateTransferRecord($id, string(ID), string(Doklad), '', 'Success')}">
          <NUMBER><xsl:value-of select="Doklad" /></NUMBER>
          <DATE><xsl:value-of select="Datum" /></DATE>
          <ACCOUNT><xsl:value-of select="ext:TranslateExternalID(string(DodOdb/GUID), 'Customers')" /></ACCOUNT>
          <PAYMENT><xsl:value-of select="ext:TranslateExternalPaymentType(string(PlatbaTyp))" /></PAYMENT>
          <ITEMS>
            <xsl:for-each select="Polozky/Polozka">
              <ITEM>
                <NAME><xsl:value-of select="Popis" /></NAME>
                <QUANTITY><xsl:value-of select="PocetMJ" /></QUANTITY>
                <PRICE><xsl:value-of select="Cena" /></PRICE>
              </ITEM>
            </xsl:for-each>
          </ITEMS>
        </ORDER>
        </xsl:otherwise>
        </xsl:choose>
      </xsl:for-each>
    </DATA>
  </xsl:template>
</xsl:stylesheet>
