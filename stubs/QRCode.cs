// Stand-in for the QR code library: nothing of it is called, mapTemplateMVController's using line
// needs the name.
namespace QRCode
{
}
