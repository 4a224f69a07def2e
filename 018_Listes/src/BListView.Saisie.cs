/*
 * Keyboard handling and in-cell editing for the list control. ProcessCmdKey sees keys before the
 * focused child does. Letters and digits become search key presses, Space combinations change the
 * check set _ListCheck under the _MutexMulti lock, and Tab, arrows and paging move between
 * editable cells or rows. Moving out of an editor goes through ValidetedEdit. It raises ValideEdit
 * and ValideChampSaisie, writes the editor's Donnee back into the item, and uses
 * _ValidationEncours to block re-entry. CanIEditLine asks EvColonneEdit, then CanEditLine, before
 * a cell may get an editor.
 */
namespace Listes
{
   using ObnoTor;
   using AvForm.VirtualForms;
   using LoadResources;
   using logger; 
   using System;
   using System.Collections.Generic;
   using System.Windows.Forms;
   using TemplateObjet;
   using VegaControl;

   public partial class BListView : Control, IUpdateIU 
   {
      #region EVENEMENT EXTERNE

      #region Action sur le clavier pour permettre de gérer la saisie dans les cellules de la liste
      /// <summary>
      /// Returning true consumes the key; every path that does not return true ends in
      /// base.ProcessCmdKey. Many case labels are built from mouse-button flags, but they only add
      /// up to ordinary key codes (LButton 1, RButton 2, MButton 4, Back 8, ShiftKey 16, Space 32),
      /// so each is read by its sum.
      /// </summary>
      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
         // _TabPress is cleared on every key and set again only by the Tab case; the finally block
         // of ValidetedEdit also clears it.
         _TabPress = false;

         // When focus is inside bPanel but not in the cell editor, or inside the search panel, the
         // key gets the default handling, so those child controls receive their keys unchanged.
         if (bPanel.ContainsFocus)
         {
            ControlSaisie o = GetControlSaisie();
            bool f = false;
            if (o != null) f = o.Focused;
            if (!f)
            {
               return base.ProcessCmdKey(ref msg, keyData);
            }
         }
         else
         {
            if (vPanelRecherche.ContainsFocus)
            {
               return base.ProcessCmdKey(ref msg, keyData);
            }
         }
         // Only unmodified keys pass the range tests, because a modifier sets high bits: Shift+A
         // is 65 | 0x10000, which is above Keys.Z. Space counts as typed text when multi-select is
         // off, or when a search is already under way. With multi-select on and ChampRecherche
         // empty, it falls through to the check-toggling case below. While a saisie-box cell is
         // being edited, none of these keys are captured here.
         if (((keyData >= Keys.A && keyData <= Keys.Z) || ((keyData >= Keys.NumPad0 && keyData <= Keys.NumPad9) || ((keyData == Keys.Space && ((ChampRecherche.Length > 0 && _MultiSelect) || ! _MultiSelect))))) && (!_SaisieBox || (_SaisieBox && !CaseEditActivate)))
         {
            //Si c'est des caracteres
            if (keyData >= Keys.NumPad0 && keyData <= Keys.NumPad9)
            {
               // Numpad digits are mapped to the top-row digit codes so that the cast below yields
               // the digit character: D5 is 53, which is '5', while NumPad5 is 101, which would be
               // 'e'.
               switch (keyData)
               {
                  case Keys.NumPad0:
                     keyData = Keys.D0;
                     break;
                  case Keys.NumPad1:
                     keyData = Keys.D1;
                     break;
                  case Keys.NumPad2:
                     keyData = Keys.D2;
                     break;
                  case Keys.NumPad3:
                     keyData = Keys.D3;
                     break;
                  case Keys.NumPad4:
                     keyData = Keys.D4;
                     break;
                  case Keys.NumPad5:
                     keyData = Keys.D5;
                     break;
                  case Keys.NumPad6:
                     keyData = Keys.D6;
                     break;
                  case Keys.NumPad7:
                     keyData = Keys.D7;
                     break;
                  case Keys.NumPad8:
                     keyData = Keys.D8;
                     break;
                  case Keys.NumPad9:
                     keyData = Keys.D9;
                     break;
               }
            }
            // The cast uses the key code as the character, so letters arrive in upper case (Keys.A
            // is 65, 'A') and Space arrives as ' '.
            OnKeyPress(new KeyPressEventArgs((char)keyData));//On recupere l'emvenmenent

            return true;
         }

         switch (keyData)
         {
            //-------------------------------------------------------------------------
            // SPACE
            //-------------------------------------------------------------------------

            //---------------------
            // SPACE TOUT SEUL
            //---------------------
            case Keys.Space:
               // Plain Space flips the check state of the current row and of every other row in
               // _ListeMultiSelect. A row that was checked becomes unchecked, and the reverse.
               if (!CaseEditActivate && SelectValide())
               {
                  // Valeur de la ligne courante
                  BListViewItem oMessage = SelectedItem;
                  // The same _MutexMulti lock guards _ListCheck and _ListeMultiSelect;
                  // EvMultiSelectCheckChange is raised while the lock is still held.
                  lock (_MutexMulti)
                  {
                     // Rows are keyed in _ListCheck by data[Columns.Count], the slot just past the
                     // last column. Presence of the key is what marks a row checked; the stored
                     // bool is always false.
                     if (_ListCheck.ContainsKey(oMessage.data[Columns.Count].donnee))
                        _ListCheck.Remove(oMessage.data[Columns.Count].donnee);
                     else
                        _ListCheck.Add(oMessage.data[Columns.Count].donnee, false);
                     // Application aux autres lignes déjà sélectionnées
                     foreach (BListViewItem oBListViewItemToCol in _ListeMultiSelect)
                     {
                        if (!ReferenceEquals(oMessage, oBListViewItemToCol))//Evite à faire ca sur la ligne courante car ca enleve ce que on a fait dans  le if 
                        {
                           if (_ListCheck.ContainsKey(oBListViewItemToCol.data[Columns.Count].donnee))
                              _ListCheck.Remove(oBListViewItemToCol.data[Columns.Count].donnee);
                           else
                              _ListCheck.Add(oBListViewItemToCol.data[Columns.Count].donnee, false);
                        }
                     }
                     if (EvMultiSelectCheckChange != null)
                        EvMultiSelectCheckChange(this, EventArgs.Empty);
                  }
                  Invalidate();
                  return true;
               }
               break;

            //-------------------------------------------
            // CTRL+SPACE
            //-------------------------------------------
            case Keys.Space | Keys.Control:
               // Ctrl+Space only adds: rows already checked stay checked. IsModif keeps the change
               // event from firing when every row was already in the set.
               if (!CaseEditActivate && SelectValide())
               {
                  // Valeur de la ligne courante
                  BListViewItem oMessage = SelectedItem;
                  lock (_MutexMulti)
                  {
                     Boolean IsModif = false;
                     if (!_ListCheck.ContainsKey(oMessage.data[Columns.Count].donnee))
                     {
                        _ListCheck.Add(oMessage.data[Columns.Count].donnee, false);
                        IsModif = true;
                     }
                     // Application aux autres lignes déjà sélectionnées
                     foreach (BListViewItem oBListViewItemToCol in _ListeMultiSelect)
                     {
                        if (!ReferenceEquals(oMessage, oBListViewItemToCol))//Evite à faire ca sur la ligne courante car ca enleve ce que on a fait dans  le if 
                           if (!_ListCheck.ContainsKey(oBListViewItemToCol.data[Columns.Count].donnee))
                           {
                              _ListCheck.Add(oBListViewItemToCol.data[Columns.Count].donnee, false);
                              IsModif = true;
                           }
                     }
                     if (IsModif && EvMultiSelectCheckChange != null)
                        EvMultiSelectCheckChange(this, EventArgs.Empty);
                  }
                  Invalidate();
                  return true;
               }
               break;

            //-------------------------------------------
            // MAJ+SPACE OU MAJ+CRTL+SPACE
            //-------------------------------------------
            case Keys.Space | Keys.Shift:
            case Keys.Space | Keys.Shift | Keys.Control:
               // Shift+Space and Ctrl+Shift+Space only remove checks from the current row and the
               // other multi-selected rows. The event fires only if at least one key was actually
               // removed.
               if (!CaseEditActivate && SelectValide())
               {
                  // Valeur de la ligne courante
                  BListViewItem oMessage = SelectedItem;
                  lock (_MutexMulti)
                  {
                     Boolean IsModif = false;
                     // Application aux autres lignes déjà sélectionnées
                     if (_ListCheck.ContainsKey(oMessage.data[Columns.Count].donnee))
                     {
                        _ListCheck.Remove(oMessage.data[Columns.Count].donnee);
                        IsModif = true;
                     }
                     foreach (BListViewItem oBListViewItemToCol in _ListeMultiSelect)
                     {
                        if (!ReferenceEquals(oMessage, oBListViewItemToCol))//Evite à faire ca sur la ligne courante car ca enleve ce que on a fait dans  le if 
                           if (_ListCheck.ContainsKey(oBListViewItemToCol.data[Columns.Count].donnee))
                           {
                              _ListCheck.Remove(oBListViewItemToCol.data[Columns.Count].donnee);
                              IsModif = true;
                           }
                     }
                     if (IsModif && EvMultiSelectCheckChange != null)
                        EvMultiSelectCheckChange(this, EventArgs.Empty);
                  }
                  Invalidate();
                  return true;
               }
               break;

            //-------------------------------------------
            // ALT+SPACE
            //-------------------------------------------
            case Keys.Space | Keys.Alt:
               // Alt+Space empties the whole check set, not just the selected rows, and raises the
               // event only if the set was non-empty.
               if (!CaseEditActivate && SelectValide())
               {
                  lock (_MutexMulti)
                  { // On supprime toutes les lignes cochées
                     if (_ListCheck.Count > 0)
                     {
                        _ListCheck.Clear();
                        if (EvMultiSelectCheckChange != null)
                           EvMultiSelectCheckChange(this, EventArgs.Empty);
                     }
                  }
                  Invalidate();
                  return true;
               }
               break;
            //-------------------------------------------
            // ALT+GAUCHE
            //-------------------------------------------
            case Keys.LButton | Keys.MButton | Keys.Space | Keys.Alt:
               // This case is Left | Alt (1|4|32 = 37). In the focused editor it collapses the
               // selection to one position before its end. For example, start 3 with length 2
               // becomes start 4, length 0, and start 3 with no selection becomes 2. It then
               // breaks, so the base handling still runs.
               bool f2 = false;
               ControlSaisie o2 = GetControlSaisie();
               if (o2 != null) f2 = o2.Focused;
               if (f2)
               {
                  if ((o2.SelectionStart + o2.SelectionLength) > 0)
                  {
                     o2.SelectionStart = o2.SelectionStart + o2.SelectionLength - 1;
                     o2.SelectionLength = 0;
                  }
               }
               break;
            //-------------------------------------------
            // ALT+DROITE
            //-------------------------------------------
            case Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Alt:
               // This case is Right | Alt (39). The caret moves one past the end of the selection,
               // unless that end is already at TextLength; in that case the caret stays at the
               // end. For example, with TextLength 5, start 3 and length 0, the caret moves to 4.
               bool f3 = false;
               ControlSaisie o3 = GetControlSaisie();
               if (o3 != null) f3 = o3.Focused;
               if (f3)
               {
                  if ((o3.SelectionStart + o3.SelectionLength) < o3.TextLength)
                  {
                     o3.SelectionStart = o3.SelectionStart + o3.SelectionLength + 1;
                     o3.SelectionLength = 0;
                  }
                  else
                  {
                     o3.SelectionStart = o3.SelectionStart + o3.SelectionLength;
                     o3.SelectionLength = 0;
                  }
               }
               break;
            // Insert opens editing on the first cell through EditPremiereCase, but only when no
            // cell is being edited already.
            case Keys.Insert:
               if (!CaseEditActivate)
               {
                  EditPremiereCase();
                  return true;
               }
               break;

            //-------------------------------------------
            // ALT+ENTREE
            //-------------------------------------------
            case Keys.LButton | Keys.MButton | Keys.Back | Keys.Alt:
               // This case is Return | Alt (1|4|8 = 13). It calls AnnuleSaisie only when Enter
               // actions are enabled and a cell is in edit; otherwise the key goes to the base
               // handling.
               if (_ActionEnter && CaseEditActivate)
               {
                  AnnuleSaisie();
                  return true;
               }
               break;


               #region RETOUR
            //-------------------------------------------------------------------------
            // Gestion des retours dons des range de liste
            //-------------------------------------------------------------------------
            case Keys.Return:
               // The raw LParam of the message is compared with two fixed values. Inside this
               // branch it already equals the first value, so the inequality test always holds and
               // the key always continues as Tab.
               IntPtr i = msg.LParam;
               if (i.ToInt64() == 18612225L) // ALT (Retour suivi de l'ALT)
               {
                  i = msg.LParam;
                  if (i.ToInt64() != 1092354049L)
                  {
                     goto case Keys.Tab;
                  }
                  return true;
               }

               i = msg.LParam;
               // A message carrying the second LParam value is swallowed without any action.
               if (i.ToInt64() == 1092354049L)
                  return true;

               // On regarde s'il n'y a pas un bouton par défaut sur la fiche !!
               //-------------------------------------------
               ThemeForm.EventArgsThemeForm e = new ThemeForm.EventArgsThemeForm();

               if (EvEnterPrincipal != null)
                  EvEnterPrincipal(this, e);
               //-------------------------------------------

               if (!e.PassTab && _ActionEnter && CaseEditActivate)
               {
                  AnnuleSaisie();
                  return true;

               }
               break;

            // Shift+Tab (9) and Shift+Enter (13) both move backwards through editable cells. The
            // step between rows is the vertical scrollbar's SmallChange, raised to 1 when it is 0.
            case Keys.LButton | Keys.Back | Keys.Shift: // Navigation au travers des colonnes
            case Keys.LButton | Keys.MButton | Keys.Back | Keys.Shift:
               // A validation already in progress swallows the key, so validation handlers that
               // cause key traffic cannot nest.
               if (_ValidationEncours)
                  return true;
               int val = bvScrollBar.SmallChange;
               if (val == 0) val = 1;
               bool f4 = false;
               ControlSaisie o4 = GetControlSaisie();
               if (o4 != null)
                  f4 = o4.Focused;
               if (f4)
               {
                  // Focus moves back to the list before validating, taking it away from the
                  // editor.
                  Focus();

                  #region On enregistre la Saisie
                  int position = _ColSelect;
                  // ValidetedEdit returns true when the value is refused, so the editor keeps
                  // focus. It may also change position through the event's Positionrelative, and
                  // the backward search starts from the value it returns.
                  if (ValidetedEdit(EventArgsEdit.SensValidation.Retour, ref position)) //On valide la cellule on peut sortir
                     return true;
                  #endregion

                  f4 = false;
                  // For example, with position 3 the columns 2, 1 and 0 are tried in turn, and the
                  // first one editable on the current row becomes the edited cell.
                  for (int i2 = position - 1; i2 >= 0; i2--) // On passe à la cellule précédentes
                  {
                     if (_Columns[i2].GetColonneEdit(_Selected)) // Editable
                     {
                        ColSelect = i2;
                        f4 = true;
                        _LectureSaisie();
                        break;
                     }
                  }
                  if (!f4)  //sortie ou on passe au champ prec
                  {
                     // No earlier cell on this row, so earlier rows are scanned, starting
                     // SmallChange rows above. On each row the editor goes to the last editable
                     // column, or to column 0 if none is editable. The first row that CanIEditLine
                     // accepts is taken.
                     if (_Items.Count > 0 && (_Selected - val) >= 0)
                     {
                        // CaseEditActivate is cleared during the scan so that a refusal inside
                        // CanIEditLine does not tear down the editor. It is set back to true
                        // afterwards, even when no row accepted.
                        CaseEditActivate = false;
                        int PosNext;
                        for (int i3 = _Selected - val; i3 >= 0; i3--)
                        {
                           PosNext = 0;//on recupere la derniere colonne éditable
                           for (int i2 = _Columns.Count - 1; i2 >= 0; i2--) // On passe à la cellule précédentes
                           {
                              if (_Columns[i2].GetColonneEdit(i3))
                              {
                                 PosNext = i2;
                                 break;
                              }
                           }
                           if (CanIEditLine(PosNext, i3))
                           {
                              _ControlSaisies.SetVisibleFalse();
                              Focus();
                              CaseEditActivate = true;
                              Selected = i3;
                              ColSelect = PosNext;
                              _LectureSaisie();

                              break;
                           }
                        }
                        CaseEditActivate = true;
                     }
                     // The quick-search text is cleared whether or not a new cell was found.
                     ChampRecherche = "";
                  }
                  Refresh();
                  return true;
               }
               break; // Pas de colonne éditable on propage

            // Tab mirrors the Shift+Tab case going forwards. It tries later columns of the current
            // row, then later rows starting at the first editable column of each row. It marks
            // _TabPress before validating.
            case Keys.Tab: // Navigation au travers des colonnes
               if (_ValidationEncours)
                  return true;
               int ValTab = bvScrollBar.SmallChange;
               if (ValTab == 0) ValTab = 1;
               _TabPress = true;

               bool f5 = false;
               ControlSaisie o5 = GetControlSaisie();
               if (o5 != null)
                  f5 = o5.Focused;
               if (f5)
               {
                  Focus();

                  #region On enregistre la Saisie
                  int positionTab = _ColSelect;
                  // Validation runs in the Suivant direction; as in the backward case, a returned
                  // true keeps the editor where it is.
                  if (ValidetedEdit(EventArgsEdit.SensValidation.Suivant, ref positionTab)) //On valide la cellule on peut sortir
                     return true;
                  #endregion

                  f5 = false;
                  for (int i2 = positionTab + 1; i2 < _Columns.Count; i2++) // On passe à la cellule suivante
                  {
                     if (_Columns[i2].GetColonneEdit(_Selected)) // Editable
                     {
                        ColSelect = i2;
                        f5 = true;
                        _LectureSaisie();
                        break;
                     }
                  }
                  if (!f5)  //sortie ou on passe au champ suivant
                  {
                     // The scan starts SmallChange rows below the current one and stops at the
                     // last item. If no row accepts, the selection stays put but editing is
                     // switched back on.
                     if (_Items.Count > 0 && (_Selected + ValTab) < _Items.Count)
                     {
                        CaseEditActivate = false;
                        int PosNext;
                        for (int i3 = _Selected + ValTab; i3 < _Items.Count; i3++)
                        {
                           PosNext = 0;//on recupere la premiere colonne éditable
                           for (int i2 = 0; i2 < _Columns.Count; i2++) // On passe à la cellule suivante
                           {
                              if (_Columns[i2].GetColonneEdit(i3))
                              {
                                 PosNext = i2;
                                 break;
                              }
                           }
                           if (CanIEditLine(PosNext, i3))
                           {
                              _ControlSaisies.SetVisibleFalse();
                              Focus();
                              CaseEditActivate = true;
                              Selected = i3;
                              ColSelect = PosNext;
                              _LectureSaisie();

                              break;
                           }
                        }
                        CaseEditActivate = true;
                     }
                     ChampRecherche = "";
                  }
                  Refresh();
                  return true;
               }
               break; // Pas de colonne éditable on propage

            // Left and Shift+Left (37). When the editor has focus they behave exactly like
            // Shift+Tab. Otherwise they scroll the headers left by SmallChange, with a floor at 0:
            // Value 30 with step 20 gives 10, and Value 15 gives 0.
            case Keys.Left:// Déplacement Gauche horizontal
            case Keys.LButton | Keys.MButton | Keys.Space | Keys.Shift:// En cas de SCROLL
               bool f6 = false;
               ControlSaisie o6 = GetControlSaisie();
               if (o6 != null)
                  f6 = o6.Focused;
               if (f6)
               {
                  goto case Keys.LButton | Keys.Back | Keys.Shift;
               }

               if (bhScrollBar.Actif)
               {
                  // Lors d'un saut vers le haut on revient au début
                  if ((bhScrollBar.Value - bhScrollBar.SmallChange) > 0)
                     bhScrollBar.Value = bhScrollBar.Value - bhScrollBar.SmallChange;
                  else
                     bhScrollBar.Value = 0;

                  // Layout is suspended on both the control and bPanel while _CalculPosHeader
                  // moves the headers to the negative scroll offset, then resumed before
                  // repainting.
                  SuspendLayout();
                  bPanel.SuspendLayout();//18.07.17

                  _CalculPosHeader(-bhScrollBar.Value);

                  bPanel.ResumeLayout();
                  ResumeLayout();

                  Invalidate();
                  return true;
               }
               // With the horizontal scrollbar inactive and no editor focused, the arrow is left
               // to the base handling.
               break;

            // Right and Shift+Right (39). With the editor focused they act as Tab; otherwise they
            // scroll right.
            case Keys.Right:// Déplacement Droite horizontal
            case Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift:
               bool f8 = false;
               ControlSaisie o7 = GetControlSaisie();
               if (o7 != null)
                  f8 = o7.Focused;
               if (f8)
               {
                  goto case Keys.Tab;
               }

               if (bhScrollBar.Actif)
               {
                  // The scroll value is capped near Maximum. For example, with Maximum 200 and
                  // step 20, Value 170 would reach 190, which is not below 185, so it is set to
                  // 181. If Maximum is below 19 it is set to 0.
                  if ((bhScrollBar.Value + bhScrollBar.SmallChange) < (bhScrollBar.Maximum - 15))
                     bhScrollBar.Value = bhScrollBar.Value + bhScrollBar.SmallChange;
                  else
                     if ((bhScrollBar.Maximum - 19) >= 0)
                     bhScrollBar.Value = bhScrollBar.Maximum - 19;
                  else
                     bhScrollBar.Value = 0;

                  SuspendLayout();
                  bPanel.SuspendLayout();//18.07.17

                  _CalculPosHeader(-bhScrollBar.Value);

                  bPanel.ResumeLayout();
                  ResumeLayout();

                  Invalidate();
                  return true;
               }
               break;

            #endregion

            // Up and Shift+Up (38) always go through Up() and are always consumed.
            case Keys.Up:// Déplacement vers le haut
            case Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift:// Déplacement vers le haut
               Up();
               return true;

            // Down and Shift+Down (40) always go through Down() and are always consumed.
            case Keys.Down: // Déplacement vers le bas
            case Keys.Back | Keys.Space | Keys.Shift:// Déplacement vers le bas
               Down();
               return true;


            // Page Up moves by the vertical LargeChange (at least 1) with a floor at row 0; for
            // example, row 5 with a page of 10 goes to 0. The key is consumed even while a
            // saisie-box cell is in edit, where it does nothing.
            case Keys.Prior:// Déplacement vers le haut 1 page
               if (!_SaisieBox || (_SaisieBox && !CaseEditActivate))
               {
                  int valPage = bvScrollBar.LargeChange;
                  if (valPage == 0) valPage = 1;
                  if (_Items.Count > 0)
                  {
                     if ((_Selected - valPage) >= 0)
                        Selected = Selected - valPage;
                     else
                     {
                        if (_Selected > 0)
                           Selected = 0;
                     }
                  }
                  ChampRecherche = "";
               }
               return true;

            // Page Down moves by a page and stops at the last row. The key is consumed even when
            // editing blocks the move.
            case Keys.Next: // Déplacement vers le bas 1 page
               if (!_SaisieBox || (_SaisieBox && !CaseEditActivate))
               {
                  int valPage = bvScrollBar.LargeChange;
                  if (valPage == 0) valPage = 1;
                  if (_Items.Count > 0)
                  {
                     if ((_Selected + valPage) <= (_Items.Count - 1))
                        Selected = Selected + valPage;
                     else
                     {
                        if (_Selected < (_Items.Count - 1))
                           Selected = _Items.Count - 1;
                     }
                  }
                  ChampRecherche = "";
               }
               return true;

            // Home and End jump to the first or last row only when the list has items. Like the
            // paging keys, they also clear the search text.
            case Keys.Home: // Déplacement au tout premier
               if (!_SaisieBox || (_SaisieBox && !CaseEditActivate))
               {
                  if (_Items.Count > 0)
                  {
                     Selected = 0;
                  }
                  ChampRecherche = "";
               }
               return true;

            case Keys.End: // Déplacement au tout dernier
               if (!_SaisieBox || (_SaisieBox && !CaseEditActivate))
               {
                  if (_Items.Count > 0)
                  {
                     Selected = _Items.Count - 1;
                  }
                  ChampRecherche = "";
               }
               return true;

            // Ctrl+F gives focus to the edit field of the search panel.
            case Keys.F | Keys.Control: // recherche rapide dans la liste
               vPanelRecherche.FocusEdit(); // 20.10.25
               return true;

            //--------------------------------------
            // reset de toutes les colonnes
            //--------------------------------------
            case Keys.LButton | Keys.ShiftKey | Keys.Space | Keys.Control:
            // Ctrl+1 (1|16|32 = 49, D1) or Ctrl+NumPad1 restores saved layout 0 from _SauvPosColT
            // and sorts. Ctrl+2 and Ctrl+3 restore layouts 1 and 2 below.
            case Keys.NumPad1 | Keys.Control:
               RestoreEtTri(_SauvPosColT[0], true);
               return true;

            case Keys.RButton | Keys.ShiftKey | Keys.Space | Keys.Control:
            case Keys.NumPad2 | Keys.Control:
               RestoreEtTri(_SauvPosColT[1], true);
               return true;

            case Keys.LButton | Keys.RButton | Keys.ShiftKey | Keys.Space | Keys.Control:
            case Keys.NumPad3 | Keys.Control:
               RestoreEtTri(_SauvPosColT[2], true);
               return true;

            //---------------------------------------
            // parametrage des colonnes
            //---------------------------------------
            case Keys.LButton | Keys.ShiftKey | Keys.Space | Keys.Shift | Keys.Control:
            // Ctrl+Shift+1 to 3 open the column settings panel for saved layouts 0 to 2. The index
            // passed to ParametreTri is the slot plus 1; 0 is used for the current layout.
            case Keys.NumPad1 | Keys.Shift | Keys.Control:
               ParametreTri(1, ListeX(0));
               return true;

            case Keys.RButton | Keys.ShiftKey | Keys.Space | Keys.Shift | Keys.Control:
            case Keys.NumPad2 | Keys.Shift | Keys.Control:
               ParametreTri(2, ListeX(1));
               return true;

            case Keys.LButton | Keys.RButton | Keys.ShiftKey | Keys.Space | Keys.Shift | Keys.Control:
            case Keys.NumPad3 | Keys.Shift | Keys.Control:
               ParametreTri(3, ListeX(2));
               return true;

            case Keys.F3 | Keys.Shift | Keys.Control: // CTRL + MAJ + F3 affiche les colonnes paramètrables
               ParametreTri(0, ListeActuel());
               return true;

            //-------------------------------------------------------------------------
            // CTRL F3 : TOUJOURS EN DERNIER
            //-------------------------------------------------------------------------
            case Keys.F3 | Keys.Control: // menu de recherche
               // Ctrl+F3 opens the search menu only while its button is visible; otherwise the key
               // goes to the base handling.
               if (vPanelRecherche.bMenu.Visible) // 20.10.25
               {
                  vPanelRecherche.OnMenuClick();
                  return true;
               }
               break;
         }
         return base.ProcessCmdKey(ref msg, keyData);
      }
      #endregion

      #region Méthode pour afficher la floating permettant de parametrer les largeurs de colonnes en ...

      /// <summary>
      /// Wraps each current column in a ColonneTri and sorts the list by PosIndex, so the list is
      /// in display order rather than column index order.
      /// </summary>
      internal List<BListView.myReverserClass.ColonneTri> ListeActuel()
      {
         List<BListView.myReverserClass.ColonneTri> sortList2 = new List<BListView.myReverserClass.ColonneTri>();

         foreach (BColumnHeader info in Columns)
         {
            myReverserClass.ColonneTri element = new myReverserClass.ColonneTri(info);
            sortList2.Add(element);
         }
         // Tri de la liste des colonnes par rapport à leur POSITION pour la modif
         //
         sortList2.Sort(delegate (BListView.myReverserClass.ColonneTri x, BListView.myReverserClass.ColonneTri y)
         {
            return x.PosIndex.CompareTo(y.PosIndex);
         });
         return sortList2;
      }

      /// <summary>
      /// Builds the same list from saved layout Index instead of the live columns. A saved width of
      /// 0 means hidden, and StateImageIndex and Order fill ImageIndex and PosIndex.
      /// _SauvPosColT[Index] must hold an entry for every column Index.
      /// </summary>
      internal List<BListView.myReverserClass.ColonneTri> ListeX(int Index)
      {
         List<BListView.myReverserClass.ColonneTri> sortList = new List<BListView.myReverserClass.ColonneTri>();

         foreach (BColumnHeader info in Columns)
         {
            myReverserClass.ColonneTri element = new myReverserClass.ColonneTri(info);
            //
            element.Visible = _SauvPosColT[Index][element.Index].Width != 0;
            element.ImageIndex = _SauvPosColT[Index][element.Index].StateImageIndex;
            element.PosIndex = _SauvPosColT[Index][element.Index].Order;
            //
            sortList.Add(element);
         }

         // Tri de la liste des colonnes par rapport à leur POSITION pour la modif
         //
         sortList.Sort(delegate (BListView.myReverserClass.ColonneTri x, BListView.myReverserClass.ColonneTri y)
         {
            return x.PosIndex.CompareTo(y.PosIndex);
         });
         return sortList;
      }

      /// <summary>
      /// Works only when the control sits on a VForm; otherwise nothing happens. Any open
      /// integrated toolbox is closed first. The opening call then receives one delegate that
      /// builds a UserParametreTri for this list and Index, and one that assigns Liste to the
      /// created control.
      /// </summary>
      internal void ParametreTri(int Index, List<BListView.myReverserClass.ColonneTri> Liste)
      {
         // Récupère le parent
         VForm myParent1 = FindForm() as VForm;
         if (myParent1 != null)
         {
            // On vérifie qu'il n'y a pas déjà la Toolbox ouverte
            myParent1.CloseIntegratedToolbox(null);
            myParent1.OpenIntegratedToolbox((LoadPack.Translate("")), (VForm.OpenToolboxControlEventHandler)delegate (Control oldControl) { return new UserParametreTri(this, Index); }, (VForm.OpenToolboxUpdateControlEventHandler)delegate (Control ctrl) { ((UserParametreTri)ctrl).Liste = Liste; });
         }
      }
      #endregion

      #region Public methods

      /// <summary>
      /// DÉPLACEMENT VERS LE HAUT
      /// </summary>
      public void Up()
      {
         // A pending validation makes the call do nothing.
         if (_ValidationEncours)
            return;
         int val = bvScrollBar.SmallChange;
         if (val == 0) val = 1;

         bool f = false;
         ControlSaisie o = GetControlSaisie();
         if (o != null)
            f = o.Focused;
         if (f)
         {
            // Position 0 is passed rather than the current column, because vertical moves keep
            // _ColSelect. A refused value (true) ends the method with the editor left in place.
            int position = 0;
            if (!ValidetedEdit(EventArgsEdit.SensValidation.Retour, ref position) && _Items.Count > 0) //On valide la cellule on peut sortir
            {
               if ((_Selected - val) >= 0)
               {
                  CaseEditActivate = false;
                  // Rows are scanned upwards from SmallChange rows above the current one, and the
                  // first row where the same column can be edited receives the editor. If the step
                  // would go above row 0, no move happens, but the search text is still cleared
                  // and the control refreshed.
                  for (int i = (_Selected - val); i >= 0; i--)
                  {
                     if (CanIEditLine(_ColSelect, i))
                     {
                        CaseEditActivate = true;
                        Selected = i;
                        ColSelect = _ColSelect;
                        _LectureSaisie();
                        break;
                     }
                  }
                  CaseEditActivate = true;
               }
               ChampRecherche = "";
               Refresh();
               return;
            }
         }
         else
         {
            // Without an editor, the selection moves up by the step with a floor at 0. A selection
            // already at 0 is not reassigned.
            if (_Items.Count > 0)
            {
               if ((_Selected - val) >= 0)
                  Selected = Selected - val;
               else
               {
                  if (_Selected > 0)
                     Selected = 0;
               }
            }
            ChampRecherche = "";
         }
      }

      /// <summary>
      /// DÉPLACEMENT VERS LE BAS
      /// </summary>
      public void Down()
      {
         // Down mirrors Up. It validates in the Suivant direction, then scans downwards for a row
         // where the current column is editable, or without an editor moves the selection with a
         // ceiling at the last row.
         if (_ValidationEncours)
            return;
         int val = bvScrollBar.SmallChange;
         if (val == 0) val = 1;

         bool f = false;
         ControlSaisie o = GetControlSaisie();
         if (o != null)
            f = o.Focused;
         if (f)
         {
            int position = 0;
            if (!ValidetedEdit(EventArgsEdit.SensValidation.Suivant, ref position) && _Items.Count > 0) //On valide la cellule on peut sortir
            {
               // The target row must fall inside 0 to Count-1; otherwise the editor stays, but the
               // search text is still cleared.
               if ((_Selected + val) >= 0 && (_Selected + val) < _Items.Count)
               {
                  CaseEditActivate = false;
                  for (int i = (_Selected + val); i < _Items.Count; i++)
                  {
                     if (CanIEditLine(_ColSelect, i))
                     {
                        CaseEditActivate = true;
                        Selected = i;
                        ColSelect = _ColSelect;
                        _LectureSaisie();
                        break;
                     }
                  }
                  CaseEditActivate = true;
               }
               ChampRecherche = "";
               Refresh();
               return;
            }
         }
         else
         {
            if (_Items.Count > 0)
            {
               if ((_Selected + val) <= (_Items.Count - 1))
                  Selected = Selected + val;
               else
               {
                  if (Selected < (_Items.Count - 1))
                     Selected = _Items.Count - 1;
               }
            }
            ChampRecherche = "";
         }
      }

      /// <summary>
      /// Keeps donneeTotal sized to one entry per column. A size mismatch replaces the array, which
      /// discards the previous totals. Nothing happens while _Columns is null.
      /// </summary>
      public void InitTotal()
      {
         if (_Columns == null) return;
         if (donneeTotal == null)
         {
            donneeTotal = new BListViewItem();
            donneeTotal.data = new BListViewModule[_Columns.Count];
         }
         else
         {
            if (donneeTotal.data.Length != _Columns.Count)
               donneeTotal.data = new BListViewModule[_Columns.Count];
         }
      }

      #endregion

      #region Evenements Externes & Internes

      /// <summary>
      /// These four relays forward mouse events unless _ClickOff is set. Each call clears the flag,
      /// so a suppression covers only the next relayed event of any kind.
      /// </summary>
      internal void IClick(System.EventArgs e)
      {
         if (!_ClickOff)
            OnClick(e);
         _ClickOff = false;
      }

      internal void IDoubleClick(System.EventArgs e)
      {
         if (!_ClickOff)
            OnDoubleClick(e);
         _ClickOff = false;
      }

      internal void IMouseDown(System.Windows.Forms.MouseEventArgs e)
      {
         if (!_ClickOff)
            OnMouseDown(e);
         _ClickOff = false;
      }

      internal void IMouseUp(System.Windows.Forms.MouseEventArgs e)
      {
         if (!_ClickOff)
            OnMouseUp(e);
         _ClickOff = false;
      }


      /// <summary>
      /// Without an EvColonneEdit subscriber, e.Valide is left as it came in. A row outside Items
      /// refuses, and a column outside Columns, such as -1 from CanIEditLine, accepts without
      /// asking. Otherwise handlers get a fresh Aucun-direction argument carrying the column's
      /// editor, and their verdict is copied back.
      /// </summary>
      internal void _EvColonneEdit(object sender, EventArgsEdit e)
      {

         if (EvColonneEdit != null)
         {
            if (e.Ligne>=0 && e.Ligne< Items.Count)
            {
               if ( e.Colonne >=0 && e.Colonne < Columns.Count)
               {
					EventArgsEdit e2 = new EventArgsEdit(EventArgsEdit.SensValidation.Aucun, e.Colonne, e.Ligne, _ControlSaisies[_Columns[e.Colonne]._TypeSaisie], (BColumnHeader)e.Column);
					EvColonneEdit(this, e2);
					e.Valide = e2.Valide;
               }
               else
					e.Valide = true;
			}
            else
				e.Valide = false;
		}
      }

      /// <summary>
      /// Public entry that runs the same range checks and relay as the internal handler.
      /// </summary>
      public void OnEvColonneEdit(EventArgsEdit e)
      {
         _EvColonneEdit(this, e);
      }


      /// <summary>
      /// The page list is refreshed before ChangeColonneDePlace is raised, so handlers see the
      /// columns in their new places.
      /// </summary>
      internal void ActionChangeColonneDePlace(object sender, EventArgsColonneChange e)
      {
         RefreshPageList(true);

         if (ChangeColonneDePlace != null)
            ChangeColonneDePlace(sender, e);
      }

      /// <summary>
      /// Header clicks are passed on only while _HeaderCliquable is set.
      /// </summary>
      protected internal virtual void HeaderClick(object sender, int Index)
      {
         if (_HeaderCliquable && HeaderClickColumn != null)
            HeaderClickColumn(sender, Index);
      }


      #endregion

      #region Saisie Controle
      /// <summary>
      /// Closes the error hot spot that ValidetedEdit shows for a refused value and forgets it. A
      /// second call does nothing.
      /// </summary>
      public void CloseSaisieError()
      {
         if (_CurrentSaisieError != null)
         {
            ((VVirtualForm)_CurrentSaisieError).Close();
            _CurrentSaisieError = null;
         }
      }

      /// <summary>
      /// Returns true to keep the editor where it is (refused, or already validating) and false to
      /// let the caller move on. False also covers all cases where there was nothing to validate.
      /// The position argument is passed in and out through Positionrelative. The finally block
      /// clears _ValidationEncours and _TabPress even on the early returns.
      /// </summary>
      internal bool ValidetedEdit(EventArgsEdit.SensValidation SensDeLaValidation, ref int position)
      {
         if (_ValidationEncours)
            return true;
         _ValidationEncours = true;
         try
         {
            if ((_ColSelect >= 0) && (_ColSelect < _Columns.Count))
            {
               if ((_Selected >= 0) && (_Selected < _Items.Count))
               {
                  if (CaseEditActivate && _SaisieBox)
                  {
                     // A cell that may not be edited is skipped without writing anything, and the
                     // caller is allowed to move.
                     if (!CanIEditLine(_ColSelect, _Selected))
                        return false;

                     // With a ValideEdit subscriber there are three stages. The subscriber can
                     // refuse first, then the editor's own ControleValidating, then
                     // ValideChampSaisie on the same argument. Only when all three pass is the
                     // value stored.
                     if (ValideEdit != null)
                     {
                        EventArgsEdit e = new EventArgsEdit(SensDeLaValidation, _ColSelect, _Selected, _ControlSaisies[_Columns[_ColSelect]._TypeSaisie], _Columns[_ColSelect]);
                        e.Positionrelative = position;
                        ValideEdit(this, e);
                        position = e.Positionrelative;

                        if (!e.Valide)
                        {
                           // Selection and column are checked again because event handlers ran in
                           // between and the indices are used to reach the editor.
                           if ((_ColSelect >= 0) && (_ColSelect < _Columns.Count) && (_Selected >= 0) && (_Selected < _Items.Count) && CaseEditActivate)
                              _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Focus();
                           return true;
                        }

                        if ((_ColSelect >= 0) && (_ColSelect < _Columns.Count) && (_Selected >= 0) && (_Selected < _Items.Count) && CaseEditActivate)
                        {
                           if (_ControlSaisies[_Columns[_ColSelect]._TypeSaisie].ControleValidating())
                           {
                              if (ValideChampSaisie != null)
                              {
                                 ValideChampSaisie(this, e);
                                 if (!e.Valide)
                                 {
                                    if ((_ColSelect >= 0) && (_ColSelect < _Columns.Count) && (_Selected >= 0) && (_Selected < _Items.Count) && CaseEditActivate)
                                       _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Focus();
                                    return true;
                                 }
                              }
                           }
                           else
                              return true;
                           // The value is stored under the column's Index, not its display
                           // position, in the data of the selected item.
                           _Items[_Selected].data[_Columns[_ColSelect].Index].donnee = _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Donnee;
                        }
                     }
                     else
                     {
                        // Without ValideEdit, only ControleValidating and ValideChampSaisie
                        // decide. A refusal with a non-zero NoError replaces any previous error
                        // hot spot with a new one on the editor.
                        if (CaseEditActivate)
                        {
                           ControlSaisie o = _ControlSaisies[_Columns[_ColSelect]._TypeSaisie];
                           if (o.ControleValidating())
                           {
                              if (ValideChampSaisie != null)
                              {
                                 EventArgsEdit e = new EventArgsEdit(SensDeLaValidation, _ColSelect, _Selected, o, _Columns[_ColSelect]);
                                 e.Positionrelative = position;
                                 ValideChampSaisie(this, e);
                                 position = e.Positionrelative;

                                 if (!e.Valide)
                                 {
                                    if ((_ColSelect >= 0) && (_ColSelect < _Columns.Count) && (_Selected >= 0) && (_Selected < _Items.Count) && CaseEditActivate)
                                    {
                                       CloseSaisieError();
                                       if (e.NoError != 0)
                                          _CurrentSaisieError = new VCtrlHotSpot(o, e.NoError);
                                       o.Focus();
                                    }
                                    return true;
                                 }
                              }
                           }
                           else
                              return true;

                           _Items[_Selected].data[_Columns[_ColSelect].Index].donnee = o.Donnee;
                           Invalidate();
                        }
                     }
                  }
               }
            }
         }
         catch (Exception e)
         {
            // Exceptions are logged and the method then returns false, so the caller moves on as
            // if validation had passed.
            ULog.AppLog.Error(e);
         }
         finally
         {
            _TabPress = false;
            _ValidationEncours = false;
         }

         return false;
      }

      /// <summary>
      /// On verifie si je peux mettre le control en saisie
      /// </summary>
      public bool CanIEditLine(int Colonne, int Ligne)
      {
         ControlSaisie bidon = null;
         if (Colonne >= 0)
            bidon = _ControlSaisies[_Columns[Colonne]._TypeSaisie];
         else 
            bidon = _ControlSaisies[0];

         EventArgsEdit e2 = new EventArgsEdit(EventArgsEdit.SensValidation.Aucun, Colonne, Ligne, bidon, (Colonne >= 0 ? _Columns[Colonne] : null));
         _EvColonneEdit(this, e2);
         if (!e2.Valide)
            return false;
         if (CanEditLine != null)
         {
            CanEditLine(this, e2);
            // A refusal from CanEditLine while editing is active also ends the edit, hides every
            // editor and returns focus to the list. This is why the row scans above clear
            // CaseEditActivate before calling.
            if (!e2.Valide && CaseEditActivate)
            {
               CaseEditActivate = false;
               _ControlSaisies.SetVisibleFalse();
               Focus();
               Invalidate();
            }
            return e2.Valide;
         }
         // With no CanEditLine subscriber, passing the EvColonneEdit check is enough.
         return true;
      }
      #endregion

      #endregion

   }
}
