/*
 * A single page indicator. Init records its page index and full sprite size. MarkAsCurrent
 * animates between the full size and opacity and a smaller, faded look. OnClick raises Click with
 * the index from Init. If there is no UISprite on the object, MarkAsCurrent does nothing.
 */
using UnityEngine;
using System;
using Tortavel.ToolKit;
using Tortavel.ToolKit.UserInterface;

namespace Tortavel.Kubiko.UserInterface.Home.Elements
{
    public class UIPagesNavigationButton : MonoBehaviour
    {
        public event Action<int> Click;

        private int _id;

        #region UI ELEMENTS
        private UISprite _sprite;
        #endregion

        #region PRIVATE PARAMETERS
        private int _width;
        private int _height;

        private int _widthSmall;
        private int _heightSmall;

        private float _animationDuration;
        #endregion

        #region PUBLIC METHODS
        public void Init(int id, float animationDuration)
        {
            _animationDuration = animationDuration;
            _id = id;

            _sprite = GetComponent<UISprite>();

            if (_sprite != null)
            {
                _width = _sprite.width;
                _height = _sprite.height;
                // The reduced size is 60% rounded up, so a 20 px sprite becomes 12 px.
                _widthSmall = Mathf.CeilToInt(_width * 0.6f);
                _heightSmall = Mathf.CeilToInt(_height * 0.6f);
            }
        }

        public void MarkAsCurrent(bool current)
        {
            if (_sprite != null)
            {
                TweenWidth.Begin(_sprite, _animationDuration, current == false ? _widthSmall : _width);
                TweenHeight.Begin(_sprite, _animationDuration, current == false ? _heightSmall : _height);
                // Indicators that are not current also fade to half opacity, over the same
                // duration as the resize.
                TweenAlpha.Begin(gameObject, _animationDuration, current == false ? 0.5f : 1f);
            }
        }

        /// <summary>
        /// Reports the id given in Init, not the child's position in the hierarchy.
        /// </summary>
        public void OnClick()
        {
            if (Click != null)
            {
                Click(_id);
            }
        }
        #endregion
    }
}
