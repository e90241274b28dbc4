/*
 * Runs a horizontal carousel of voxel icons plus a separate move for opening the current one.
 * Icons are children of _container, placed one screen width apart. Showing icon n slides the
 * container to -n * width, so icon n ends up at the origin. OpenIcon moves _verticalAnchor forward
 * along local z and blocks paging until CloseIcon. Init must run before anything else, because it
 * sets the width and builds the icon list.
 */
using UnityEngine;
using System.Collections.Generic;
using Tortavel.ToolKit.UserInterface;

namespace Tortavel.Kubiko.UserInterface.Home.Elements
{
    public class UIVoxelIconManager : MonoBehaviour
    {
        #region UI ELEMENTS
        [SerializeField]
        private Transform _container;

        [SerializeField]
        private Transform _verticalAnchor;
        #endregion

        #region TWEAKABLE PARAMETERS
        [SerializeField]
        private iTween.EaseType _pageSwipeEasing = iTween.EaseType.easeOutExpo;
        [SerializeField]
        private float _pageSwipeDuration = 1f;
        #endregion

        #region PRIVATE PARAMETERS
        private float _screenWidth;
        private List<UIVoxelIcon> _icons;
        private int _currentIndex;
        private bool _open;
        #endregion

        public int IconIndex
        { 
            get { return _currentIndex; } 
        }

        #region PUBLIC METHODS
        /// <summary>
        /// The width has to be set before PositionIcons runs, because every position is a multiple
        /// of it.
        /// </summary>
        public void Init(float screenWidth)
        {
            _screenWidth = screenWidth;
            _icons = new List<UIVoxelIcon>();
            FindExistingIcons();
            PositionIcons();
        }

        private void FindExistingIcons()
        {
            foreach (Transform icon in _container)
            {
                UIVoxelIcon i = icon.GetComponent<UIVoxelIcon>();

                if (i != null)
                {
                    _icons.Add(i);
                }
            }
        }

        public void ShowIcon(int index, bool instant = false)
        {
            // While an icon is open, paging requests are ignored and _currentIndex stays the same.
            if (_open) return;

            if (instant)
            {
                // With a width of 800 and index 2, the container goes to x = -1600, which puts
                // icon 2 (at 1600) at 0.
                _container.localPosition = new Vector3(-_screenWidth * index, 0f, 0f);
            }
            else
            {
                iTween.MoveTo(_container.gameObject, iTween.Hash("position", new Vector3(-_screenWidth * index, 0f, 0f), "time", _pageSwipeDuration, "easetype", _pageSwipeEasing, "islocal", true));
            }

            // The index is updated at once, even while the tween is still running, and it is not
            // range-checked here.
            _currentIndex = index;
        }

        public void ShowNextIcon()
        {
            if (_open) return;

            // Stops at either end instead of wrapping around.
            if (_currentIndex < _icons.Count - 1)
            {
                ShowIcon(_currentIndex + 1);
            }
        }

        public void ShowPreviousIcon()
        {
            if (_open) return;

            if (_currentIndex > 0)
            {
                ShowIcon(_currentIndex - 1);
            }
        }

        public void OpenIcon(bool instant = false)
        {
            _open = true;

            if (instant)
            {
                // The anchor moves along z, not y, by three quarters of the screen width, so 600
                // for a width of 800.
                _verticalAnchor.localPosition = new Vector3(0f, 0f, _screenWidth * 0.75f);
            }
            else
            {
                iTween.MoveTo(_verticalAnchor.gameObject, iTween.Hash("position", new Vector3(0f, 0f, _screenWidth * 0.75f), "time", _pageSwipeDuration, "easetype", _pageSwipeEasing, "islocal", true));
            }
        }

        public void CloseIcon()
        {
            _open = false;

            // Closing is always animated; there is no instant option.
            iTween.MoveTo(_verticalAnchor.gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", _pageSwipeDuration, "easetype", _pageSwipeEasing, "islocal", true));
        }

        /// <summary>
        /// Loads the prefab at Prefabs/Icons/&lt;iconName&gt; from Resources and parents it under
        /// the container. The prefab's local scale, rotation and position are re-applied
        /// afterwards, because setting Transform.parent keeps world values. All icons are then laid
        /// out again. The returned index points at the last icon in the list, which is the new one
        /// only if it has a UIVoxelIcon.
        /// </summary>
        public int CreateIcon(string iconName)
        {
            string path = System.IO.Path.Combine(System.IO.Path.Combine("Prefabs", "Icons"), iconName);

            GameObject icon = Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
            Vector3 scale = icon.transform.localScale;
            Vector3 rotation = icon.transform.localEulerAngles;
            Vector3 position = icon.transform.localPosition;
            icon.transform.parent = _container;
            icon.transform.localScale = scale;
            icon.transform.localEulerAngles = rotation;
            icon.transform.localPosition = position;

            UIVoxelIcon i = icon.GetComponent<UIVoxelIcon>();

            if (i != null)
            {
                _icons.Add(i);
            }

            PositionIcons();

            return _icons.Count - 1;
        }

        public void PlayPressAnimation()
        {
            // Uses the current index, so at least one icon must exist.
            _icons[IconIndex].PlayPressAnimation();
        }
        #endregion

        #region PRIVATE METHODS
        private void PositionIcons()
        {
            for (int i = 0; i < _icons.Count; i++)
            {
                _icons[i].transform.localPosition = new Vector3(_screenWidth * i, 0f, 0f);
            }
        }
        #endregion
    }
}
