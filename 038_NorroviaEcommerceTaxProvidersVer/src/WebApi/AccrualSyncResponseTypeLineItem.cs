using System.Xml.Serialization;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class AccrualSyncResponseTypeLineItem : LineItemASOType {
    }
}
