// The exporters write EDI segments as Block.UNH, Block.NAD... from fenroLix.ExportationEDI.
global using Block = fenroLix.EDI.Block;
// Price rounding is named TypeParametre.Arrondi (TemplateObjet.ParamsControl.TypeParametre).
global using TypeParametre = TemplateObjet.ParamsControl.TypeParametre;
// The importers name the replication priorities and job types as Constantes.RepPriorities, Constantes.JobTypes.
global using Constantes = DalvaFen.Constantes;
// The model importer names TemplateObjet.API.FormatString as API.FormatString.
global using API = TemplateObjet.API;
