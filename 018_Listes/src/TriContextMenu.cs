/*
 * Builds and positions a sort-settings popup for a list control whose parent is a BListView, and
 * keeps a cached collection of filter items for it. Show copies the BListView's saved column
 * states into one list per saved slot, sorts each list by display position, creates a
 * UserParametreTri window and works out where it would fit on screen. It then either rebuilds the
 * filter cache through RefreshMenu, when the cache is null, or refills the open window from the
 * cache. Setting No_Profil or calling InvalidateData sets the cache to null, so the next Show
 * rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using LienSGBDM;
using VegaControl;
using VegaControl.Block;
using utilitaires;
using LoadResources;
using TemplateObjet;
using System.ComponentModel;

namespace Listes
{
    public class TriContextMenu : Component
    {
        private Control _LastKnownParent;
        [Browsable(false)]
        public Control List
        {
            get { return _List; }
            set { _List = value; }
        }
        private Control _List;
        readonly private object _Mutex = new object();
        /// <summary>
        /// Profile number. The constructor fills it from the replicator's current user when there
        /// is one; otherwise it starts empty.
        /// </summary>
        private string _NoProfil = "";
        /// <summary>
        /// Cached filter items. Null means the next Show goes through RefreshMenu instead of
        /// reusing them.
        /// </summary>
        private BListViewItemCollection _LoadedFilters;
        [Browsable(false)]
        public string No_Profil
        {
            get
            {
                return _NoProfil;
            }
            set
            {
                // A non-empty value is stored as given. An empty value falls back to the current
                // user's profile, or keeps the old value if there is no user. Either way the cache
                // is dropped because it belongs to the previous profile.
                if (value != "")
                {
                    _NoProfil = value;
                }
                else if (SGBDM.Replicateur != null && SGBDM.Replicateur.CurrentUser != null)
                {
                    _NoProfil = SGBDM.Replicateur.CurrentUser.No_Profil;
                }
                _LoadedFilters = null;
            }
        }

        /// <summary>
        /// Index of the filter item selected in the window. -1 means nothing is selected.
        /// </summary>
        int _CacheSelectedIndex = -1;

        public TriContextMenu()
        {
            if (SGBDM.Replicateur != null && SGBDM.Replicateur.CurrentUser != null)
            {
                _NoProfil = SGBDM.Replicateur.CurrentUser.No_Profil;
            }
        }

        #region action sur fênetres et contrôles

        private UserParametreTri _ActualWin;

        PopupWindowHelper popupWindowHelper = new PopupWindowHelper();

        private BListView _BListView;

        public void Show(Control Ctrl)
        {
            // The list control must sit directly inside a BListView, because this cast throws for
            // any other parent.
            _BListView = (BListView)_List.Parent;
            if (_List != null)
                _List.FindForm();
            else
                Ctrl.FindForm();

            // One list per saved sort slot, sized to match _SauvPosColT, so that index i in both
            // arrays refers to the same slot.
            List<BListView.myReverserClass.ColonneTri>[] _ListTrie = new List<BListView.myReverserClass.ColonneTri>[_BListView._SauvPosColT.Length];
            for(int i = 0; i<_BListView._SauvPosColT.Length;i++)
                _ListTrie[i]=new List<BListView.myReverserClass.ColonneTri>();
  

            _ListTrie[0] = _BListView.ListeActuel();

            // For each column and slot, a zero saved width means hidden, StateImageIndex holds the
            // sort direction and Order the display position. Slot 0 keeps only the ListeActuel
            // items.
            foreach (BColumnHeader Col in _BListView.Columns)
            {
                for(int i = 1; i<_BListView._SauvPosColT.Length;i++)
                {
                   BListView.myReverserClass.ColonneTri ColT = new BListView.myReverserClass.ColonneTri(Col);
                   ColT.Visible = _BListView._SauvPosColT[i][ColT.Index].Width != 0;
                   ColT.ImageIndex = _BListView._SauvPosColT[i][ColT.Index].StateImageIndex;
                   ColT.PosIndex = _BListView._SauvPosColT[i][ColT.Index].Order;
                   _ListTrie[i].Add(ColT);
                }
            }
            // Sorting by PosIndex puts each slot's columns in the order they appear on screen, not
            // the order of the Columns collection.
            for(int i = 0; i<_BListView._SauvPosColT.Length;i++)
               _ListTrie[i].Sort((x, y) => x.PosIndex.CompareTo(y.PosIndex));

            _ActualWin = new UserParametreTri();
            _ActualWin.Liste = _ListTrie[0];
            Screen screen = Screen.FromControl(Ctrl);
            Point ret = new Point();
            Point btnLocation = Ctrl.PointToScreen(new Point(0, Ctrl.Height));
            // Place the window below the control, left-aligned with it. For example, with the
            // control at X=1800 and a 300-pixel window on a screen ending at 1920, 2100 overflows,
            // so the window's right edge is lined up with the control's right edge.
            if (btnLocation.X + _ActualWin.Width <= screen.Bounds.Right)
            {
                ret.X = btnLocation.X;
            }
            else
            {
                ret.X = btnLocation.X + Ctrl.Width - _ActualWin.Width;
            }
            if (btnLocation.Y + _ActualWin.Height <= screen.Bounds.Bottom)
            {
                ret.Y = btnLocation.Y;
            }
            else
            {
                // If there is no room below, the window sits just above the control, one window
                // height up.
                ret.Y = Ctrl.PointToScreen(new Point(0, -_ActualWin.Height)).Y;
            }
            _LastKnownParent = Ctrl;
            if (_LoadedFilters == null)
            {
                RefreshMenu(Ctrl);
            }
            else
            {
                ActualizeWindow();
            }
        }

        /// <summary>
        /// Forces the filters to be rebuilt on the next Show without changing the profile.
        /// </summary>
        public void InvalidateData(){
            _LoadedFilters = null;
        }

        public void ShowDirect(EventHandler EventHandler)
        {
            if (_List != null)
            {
                _List.FindForm();
            }
        }


        private void _ActualWin_Closed(object sender, EventArgs e)
        {
            // Clearing the reference makes ActualizeWindow do nothing until another window exists.
            // Focus then goes back to the list and its form.
            _ActualWin = null;
            if (_List != null)
            {
                _List.Focus();
                _List.FindForm().Activate();
            }
        }

        #endregion

        /// <summary>
        /// Replaces the window's items with the cached filters and restores the remembered
        /// selection. It does nothing when no window is open.
        /// </summary>
        private void ActualizeWindow()
        {
            if (_ActualWin != null)
            {
                _ActualWin.bListView.Items.Clear();
                _ActualWin.bListView.Items.AddRange(_LoadedFilters);
                UpdateSelectedIndex();
                _ActualWin.bListView.Selected = _CacheSelectedIndex;
                _ActualWin.bListView.Invalidate();
            }
        }
        private void UpdateSelectedIndex()
        {
            // Clamps any negative index below -1 back to -1, the "no selection" value.
            if (_CacheSelectedIndex < -1)
            {
                _CacheSelectedIndex = -1;
            }
        }
        public void RefreshMenu(Control CtrlParent)
        {
            // Resets the selection and puts a single translated loading placeholder in the cache,
            // then shows it in the window if one is open.
            _CacheSelectedIndex = -1;
            _LoadedFilters = new BListViewItemCollection();
            BListViewItem node = new BListViewItem(new BListViewModule(LoadPack.Translate("<<Chargement des filtres>>")), new BListViewModule(null), new BListViewModule(""));
            _LoadedFilters.Add(node);
            ActualizeWindow();
        }
    }
}
