<?xml version="1.0" encoding="utf-8"?>
<!-- The shop's ACCOUNT data to Money's firms (SeznamFirem). Each firm carries the external ID the relation
     gives it (GUID), by which Money's report names it; the e-mail follows the transfer rule of Customer/Email.
     An account whose country has no mapping fails alone (its transfer record), the others go. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ext="xslExtension" exclude-result-prefixes="ext">
  <xsl:template match="/DATA">
    <MoneyData>
      <SeznamFirem>
        <xsl:for-each select="ACCOUNT">
          <xsl:choose>
          <xsl:when test="not(ext:CanTranslateValleTraCountryType(string(COUNTRY)))">
            <xsl:value-of select="substring(ext:CreateTransferRecord(string(@UniqueID), '', string(COMPANY), concat('COUNTRY ', COUNTRY), 'Failed'), 1, 0)" />
          </xsl:when>
          <xsl:otherwise>
          <xsl:variable name="guid" select="ext:TranslateValleTraID(string(@UniqueID))" />
          <xsl:variable name="mode" select="ext:CreateTransferRecord(string(@UniqueID), $guid, string(COMPANY))" />
          <Firma>
            <GUID><xsl:value-of select="$guid" /></GUID>
            <Nazev><xsl:value-of select="COMPANY" /></Nazev>
            <Adresa>
              <Ulice><xsl:value-of select="STREET" /></Ulice>
              <Misto><xsl:value-of select="CITY" /></Misto>
              <PSC><xsl:value-of select="ZIP" /></PSC>
              <Stat><xsl:value-of select="ext:TranslateValleTraCountryType(string(COUNTRY))" /></Stat>
            </Adresa>
            <xsl:if test="ext:IsPropertyTransferEnable('Customer', 'Email', string($mode))">
              <Email><xsl:value-of select="EMAIL" /></Email>
            </xsl:if>
          </Firma>
          </xsl:otherwise>
          </xsl:choose>
        </xsl:for-each>
      </SeznamFirem>
    </MoneyData>
  </xsl:template>
</xsl:stylesheet>
