/*
 * Drives one shop entry. Awake caches the name, buy label, buy button and cost texts from fixed
 * child paths, plus the panel's own Image. UpdatePanel fills them from a WeaponData. The buy
 * button is shown only for unlocked weapons and can be clicked only when GameData.Points covers
 * BuyCost and the weapon has not been bought. Locked weapons show LockedImage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PixelGTA.Scripts
{
    public class WeaponPanel : MonoBehaviour
    {
        public Sprite LockedImage;
        private Text _buy;
        private Button _buyButton;
        private Text _cost;
        private Image _image;
        private Text _name;
        private bool _awoke;

        public void Awake()
        {
            // This guard lets UpdatePanel call Awake before Unity does without repeating the child
            // lookups.
            if (_awoke)
            {
                return;
            }
            _name = transform.FindChild("Name/Text").GetComponent<Text>();
            _buy = transform.FindChild("Buy/Text").GetComponent<Text>();
            _buyButton = transform.FindChild("Buy").GetComponent<Button>();
            _cost = transform.FindChild("Cost/Text").GetComponent<Text>();
            _image = transform.GetComponent<Image>();
            _awoke = true;
        }

        public void UpdatePanel(WeaponData info, Sprite sprite, bool updateInteraction = false)
        {
            if(!_awoke) Awake();

            _buyButton.interactable = GameData.Points >= info.BuyCost && !info.Bought;
            _buy.text = info.Bought ? "SOLD OUT" : "BUY";
            _buyButton.gameObject.SetActive(info.Unlocked);
            _image.sprite = info.Unlocked ? sprite : LockedImage;
            
            // With updateInteraction set, only the button state and the image change; the name and
            // cost keep their earlier text.
            if (updateInteraction) return;
                        
            _name.text = info.Name;
            _cost.text = info.BuyCost.ToString();
        }
    }
}
