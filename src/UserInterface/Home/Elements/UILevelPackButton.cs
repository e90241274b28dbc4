/*
 * Tints a level pack button for its locked or unlocked state and keeps a circle collider lined up
 * horizontally with the box collider. ChangeLockState swaps the two serialized colours between the
 * button body and the label. In the unlocked state it shows the name stored by SetPackName, so
 * SetPackName has to be called first. Update checks the box collider every frame and copies its x
 * offset to the circle collider when the offset or width has changed.
 */
using UnityEngine;
using Tortavel.ToolKit;
using Tortavel.Kubiko.Localisation;

namespace Tortavel.Kubiko.UserInterface.Home.Elements
{
    public class UILevelPackButton : MonoBehaviour
    {
        #region TWEAKABLE PARAMS
        [SerializeField]
        private Color _lockedColor = Color.white;
        [SerializeField]
        private Color _unlockedColor = Color.black;
        #endregion

        #region UI ELEMENTS
        [SerializeField]
        private BoxCollider2D _mainCollider;
        [SerializeField]
        private CircleCollider2D _secondCollider;
        [SerializeField]
        private UILabel _label;
        [SerializeField]
        private UILabel _progressLabel;

        [SerializeField]
        private UISprite _bodySprite;
        [SerializeField]
        private UIButton _button;
        #endregion

        #region PRIVATE PARAMETERS
        private float _x;
        private float _width;

        private string _packName;
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// When locked, the body takes _lockedColor and the label _unlockedColor; when unlocked the
        /// two are swapped, so the label always contrasts with the body. The progress label is
        /// shown only when unlocked.
        /// </summary>
        public void ChangeLockState(bool locked)
        {
            if (locked)
            {
                // All three button states get one colour, so hovering or pressing does not change
                // the tint.
                _button.defaultColor = _button.hover = _button.pressed = _lockedColor;
                _bodySprite.color = _lockedColor;
                _label.color = _unlockedColor;
                _label.text = SimpleSingleton<LocalisationManager>.Instance.Get("BUTTON_UNLOCK_NOW", LocalisationPages.General);
                _progressLabel.enabled = false;
            }
            else
            {
                _button.defaultColor = _button.hover = _button.pressed = _unlockedColor;
                _bodySprite.color = _unlockedColor;
                _label.color = _lockedColor;
                // Shows whatever SetPackName stored, which is null if it was never called.
                _label.text = _packName;
                _progressLabel.enabled = true;
            }
        }

        public void SetPackName(string name)
        {
            _packName = name;
        }

        public void SetProgress(string progress)
        {
            _progressLabel.text = progress;
        }
        #endregion

        #region MONOBEHAVIOUR METHODS
        private void Update()
        {
            // _x and _width keep the last values seen and both start at 0, so nothing is copied
            // until the box offset or width differs from that. A change in width alone also
            // triggers the copy, though only the offset is copied.
            if (_mainCollider.offset.x != _x || _mainCollider.size.x != _width)
            {
                Vector2 p = _secondCollider.offset;
                p.x = _mainCollider.offset.x;
                _secondCollider.offset = p;

                _x = _mainCollider.offset.x;
                _width = _mainCollider.size.x;
            }
        }
        #endregion
    }
}
