<?xml version="1.0" encoding="utf-8"?>
<!-- The shop's ORDER data to Money's received orders (SeznamObjPrij), named in Money's report by their number.
     The customer is the firm's external ID; postage becomes an item as the preferences say. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension" exclude-result-prefixes="ext">
  <xsl:template match="/DATA">
    <MoneyData>
      <SeznamObjPrij>
        <xsl:for-each select="ORDER[ext:IsAllowOrderCustomer(string(ACCOUNT))]">
          <xsl:if test="string(ext:CreateTransferRecord(string(@UniqueID), ext:TranslateValleTraID(string(@UniqueID)), string(NUMBER))) != ''">
          <ObjPrij>
            <Doklad><xsl:value-of select="NUMBER" /></Doklad>
            <Datum><xsl:value-of select="DATE" /></Datum>
            <DodOdb><GUID><xsl:value-of select="ext:TranslateValleTraID(string(ACCOUNT), 'Customers')" /></GUID></DodOdb>
            <PlatbaTyp><xsl:value-of select="ext:TranslateValleTraPaymentType(string(PAYMENT))" /></PlatbaTyp>
            <Polozky>
              <xsl:for-each select="ITEMS/ITEM">
                <Polozka>
                  <Popis><xsl:value-of select="NAME" /></Popis>
                  <PocetMJ><xsl:value-of select="QUANTITY" /></PocetMJ>
                  <Cena><xsl:value-of select="PRICE" /></Cena>
                </Polozka>
              </xsl:for-each>
              <xsl:if test="ext:GetPostageAsOrderItem(number(POSTAGE))">
                <Polozka>
                  <Popis><xsl:value-of select="ext:GetPostageAsOrderItemText('Postage')" /></Popis>
                  <PocetMJ>1</PocetMJ>
                  <Cena><xsl:value-of select="POSTAGE" /></Cena>
                </Polozka>
              </xsl:if>
            </Polozky>
          </ObjPrij>
          </xsl:if>
        </xsl:for-each>
      </SeznamObjPrij>
    </MoneyData>
  </xsl:template>
</xsl:stylesheet>
