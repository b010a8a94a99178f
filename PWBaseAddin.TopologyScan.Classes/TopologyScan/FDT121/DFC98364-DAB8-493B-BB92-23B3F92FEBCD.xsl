<?xml version="1.0" encoding="utf-8"?>
<!-- The FDT 1.2.1 scan result of Profinet IO (bus category DFC98364-DAB8-493B-BB92-23B3F92FEBCD, FDTProfinetIOScanIdentSchema)
     and, copied as 036D1499-387B-11D4-86E1-00E0987270B9.xsl, of Obtanor (FDTObtanorScanIdentSchema) as the FDT scan
     identification the topology scan reads: one DeviceIdentification per ScanIdentification, each of its
     identification elements (but the bus protocol) with its first attribute as ident:value; a Profinet address as the
     bus address that PnioComm's channel takes for a child (name of station;IP address;subnet mask;gateway;MAC address). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ident="x-schema:DTMIdentSchema.xml" xmlns:fdt="x-schema:FDTDataTypesSchema.xml">
  <xsl:template match="/">
    <FDT>
      <xsl:for-each select="//*[starts-with(local-name(), 'ScanIdentification_')]">
        <DeviceIdentification>
          <xsl:for-each select="*[local-name() != 'IdBusProtocol' and @*]">
            <xsl:element name="{local-name()}">
              <xsl:attribute name="ident:value">
                <xsl:choose>
                  <xsl:when test="local-name() = 'IdAddress' and @*[local-name() = 'ipAddress']"><xsl:value-of select="concat(@*[local-name() = 'nameOfStation'], ';', @*[local-name() = 'ipAddress'], ';', @*[local-name() = 'ipSubnetMask'], ';', @*[local-name() = 'ipDefaultGateway'], ';', @*[local-name() = 'macAddress'])"/></xsl:when>
                  <xsl:otherwise><xsl:value-of select="@*[1]"/></xsl:otherwise>
                </xsl:choose>
              </xsl:attribute>
            </xsl:element>
          </xsl:for-each>
        </DeviceIdentification>
      </xsl:for-each>
    </FDT>
  </xsl:template>
</xsl:stylesheet>
