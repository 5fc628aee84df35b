namespace SyviNia.Updater.UpdaterWebService
{
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the update web service (SOAP, document/literal): the product versions it knows and the package files of a version
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "UpdateSoap", Namespace = Update.Namespace)]
    public class Update : SoapHttpClientProtocol
    {
        public const string Namespace = "http://www.syvinia.com/wsdl/autoupdate/";

        /// <summary>
        /// Product versions matching the client's version and builds
        /// </summary>
        [SoapDocumentMethod(Namespace + "AvailableVersions", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UpdateVersion[] AvailableVersions(string serialNumber, string version, int productID, ClientBuildInfo[] builds)
        {
            object[] results = Invoke("AvailableVersions", new object[] { serialNumber, version, productID, builds });
            return (UpdateVersion[])results[0];
        }

        /// <summary>
        /// Package files offered to the given product version
        /// </summary>
        [SoapDocumentMethod(Namespace + "AvailableFiles", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UpdateFile[] AvailableFiles(string serialNumber, int productID, int versionID, ClientBuildInfo[] builds)
        {
            object[] results = Invoke("AvailableFiles", new object[] { serialNumber, productID, versionID, builds });
            return (UpdateFile[])results[0];
        }
    }

    /// <summary>
    /// A file of the client (name and version) sent with each request
    /// </summary>
    [Serializable]
    [XmlType(Namespace = Update.Namespace)]
    public class ClientBuildInfo
    {
        public string Filename;
        public string Version;
    }

    /// <summary>
    /// A product version known to the service
    /// </summary>
    [Serializable]
    [XmlType(Namespace = Update.Namespace)]
    public class UpdateVersion
    {
        public int ID;
        public string Version;
        public DateTime Released;
    }

    /// <summary>
    /// A package file (zip) offered by the service and where to download it
    /// </summary>
    [Serializable]
    [XmlType(Namespace = Update.Namespace)]
    public class UpdateFile
    {
        public string Filename;
        public string Version;
        public DateTime Released;
        public string URL;
    }
}
