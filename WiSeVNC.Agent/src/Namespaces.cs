// A namespace the agent's files import and take nothing from: declared here so the import holds.
namespace DaldaLia.Controls.Core { }
