// The barcode entries name the replicator's job types and priorities as Constantes.JobTypes, Constantes.RepPriorities
// (JobTypes alone in the transfer entry), the formatting helpers as API.FormatString, the instructions as
// Replication.Instruction, and the replicator's success answer as AnswerCode, AnswerTypeCode or RepMessageAC.
global using Constantes = DalvaFen.Constantes;
global using API = TemplateObjet.API;
global using Replication = RepGestionBase.Replication;
global using JobTypes = DalvaFen.Constantes.JobTypes;
global using AnswerCode = DalvaFen.AnswerCode;
global using AnswerTypeCode = DalvaFen.AnswerCode;
global using RepMessageAC = DalvaFen.AnswerCode;
