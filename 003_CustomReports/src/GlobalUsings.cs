// CRCondition names the operators as Constantes.ConditionOperator: the VReport constants.
global using Constantes = VReport.Constantes;
// The GDI+ gateways of PDFsharp 1.x (VReport.PdfSharpGdi) and its bar codes, an extension of PDFsharp 6.
global using static VReport.PdfSharpGdi;
global using static PdfSharp.Extensions;
