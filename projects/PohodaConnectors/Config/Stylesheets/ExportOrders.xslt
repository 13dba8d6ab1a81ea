<?xml version="1.0" encoding="utf-8"?>
<!-- The shop's ORDER data to a POHODA dataPack of received orders; each item's id is the order's UniqueID, by
     which POHODA's responsePack names it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension"
  xmlns:dat="http://www.stormware.cz/schema/data.xsd" xmlns:ord="http://www.stormware.cz/schema/order.xsd"
  xmlns:typ="http://www.stormware.cz/schema/type.xsd" exclude-result-prefixes="ext">
  <xsl:template match="/DATA">
    <dat:dataPack id="Orders" ico="{ext:GetPreferenceValue('Ico')}" application="ValleTra" version="1.0" note="">
      <xsl:for-each select="ORDER">
        <xsl:if test="string(ext:CreateTransferRecord(string(@UniqueID), '', string(NUMBER))) != ''">
        <dat:dataPackItem id="{@UniqueID}" version="1.0">
          <ord:order version="1.0">
            <ord:orderHeader>
              <ord:orderType>receivedOrder</ord:orderType>
              <ord:numberOrder><xsl:value-of select="NUMBER" /></ord:numberOrder>
              <ord:date><xsl:value-of select="DATE" /></ord:date>
              <ord:partnerIdentity>
                <typ:address>
                  <typ:company><xsl:value-of select="COMPANY" /></typ:company>
                  <typ:name><xsl:value-of select="NAME" /></typ:name>
                </typ:address>
              </ord:partnerIdentity>
              <ord:paymentType><typ:ids><xsl:value-of select="ext:TranslateValleTraPaymentType(string(PAYMENT))" /></typ:ids></ord:paymentType>
            </ord:orderHeader>
            <ord:orderDetail>
              <xsl:for-each select="ITEMS/ITEM">
                <ord:orderItem>
                  <ord:text><xsl:value-of select="NAME" /></ord:text>
                  <ord:quantity><xsl:value-of select="QUANTITY" /></ord:quantity>
                  <ord:homeCurrency><typ:unitPrice><xsl:value-of select="PRICE" /></typ:unitPrice></ord:homeCurrency>
                </ord:orderItem>
              </xsl:for-each>
            </ord:orderDetail>
          </ord:order>
        </dat:dataPackItem>
        </xsl:if>
      </xsl:for-each>
    </dat:dataPack>
  </xsl:template>
</xsl:stylesheet>
