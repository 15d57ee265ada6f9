// Namespaces the manager's files import and take nothing from: declared here so the imports hold.
namespace DaldaLia.Settings { }
namespace DaldaLia.Mvvm { }
namespace WiSeVNC.Library.Helper { }
namespace WiSeVNC.Library.Settings { }
