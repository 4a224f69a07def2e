/*
 * EDI writer contracts: SetUNA passes a UNA, WriteEDI renders text, and IWriteEDIs exposes nested
 * writers.
 */
namespace fenroLix.EDI.Block
{

    internal interface IWriteEDI
    {
        string WriteEDI();
        void SetUNA(UNA UNA);

    }

    internal interface IWriteEDIs : IWriteEDI
    {
        ListUNA<IWriteEDIs> WriteEDIs { get; }
    }
}
