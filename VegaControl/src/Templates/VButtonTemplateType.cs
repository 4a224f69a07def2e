namespace VegaControl.Templates
{
    /// <summary>
    /// Templates of VButtonTemplate. Several names stand for one template; the style templates
    /// (Defaut, Normal, Standard, ...) keep the text and image the form gives.
    /// </summary>
    public enum VButtonTemplateType
    {
        Ok = 0,
        OK = Ok,
        ok = Ok,
        vbtOk = Ok,
        VOKButton = Ok,
        Accepter = Ok,
        BasicAccept = Ok,
        OkOrContinue = Ok,

        Valider = 1,
        Validation = Valider,
        stValider = Valider,
        VButtonTemplateValidate = Valider,

        Annuler = 2,
        Annulation = Annuler,
        stAnnuler = Annuler,
        AnnulerBottomRight = Annuler,

        Fermer = 3,
        Close = Fermer,
        ButtonClose = Fermer,
        vbtClose = Fermer,
        Quitter = Fermer,
        FermerCalqueSimple = Fermer,

        Cancel = 4,
        cancel = Cancel,
        CancelButton = Cancel,
        VCancelButton = Cancel,
        vbtCancel = Cancel,
        BasicCancel = Cancel,
        VButtonTemplateCancel = Cancel,
        CancelOrBack = Cancel,
        CancelCrossIcon_32 = Cancel,
        OkCancel = Cancel,
        Ok_Cancel = Cancel,

        Supprimer = 5,
        Delete = Supprimer,
        Suppression = Supprimer,
        BoutonSupprimer = Supprimer,
        BtnSupprimer = Supprimer,
        VButtonDelete = Supprimer,
        VButtonTemplateDelete = Supprimer,
        VDeleteLine = Supprimer,

        Modifier = 6,
        Modify = Modifier,
        ModifyDoc = Modifier,
        BoutonModifier = Modifier,
        BtnModifier = Modifier,
        VButtonTemplateModify = Modifier,
        VButtonUpdate = Modifier,
        ModifierBrowse = Modifier,

        Creer = 7,
        Créer = Creer,
        Create = Creer,
        BoutonCreer = Creer,
        BtnCreate = Creer,
        VButtonTemplateCreate = Creer,
        Nouveau = Creer,
        New = Creer,
        NouveauDoc = Creer,

        Ajouter = 8,
        Add = Ajouter,
        VButtonAdd = Ajouter,

        Selectionner = 9,
        Select = Selectionner,

        Retour = 10,
        Back = Retour,

        Imprimer = 11,
        Impression = Imprimer,

        Restauration = 12,
        Apply = 13,
        NetoyerBrowse = 14,

        Defaut = 15,
        Normal = Defaut,
        Standard = Defaut,
        StandardBottomDialogButton = Defaut,
        ImportantBottomDialogButton = 16,
        Disabled = 17,
        Grey = 18,
        Legend = 19,
        Right = 20,
        Vl_Bleu = 21,
        Vl_Rouge = 22,
        BlueBigArrow_32 = 23
    }
}
