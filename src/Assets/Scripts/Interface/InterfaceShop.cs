/*
 * Runs the shop panel's texts for a list of items. AddItem binds each item, in the order it is
 * added, to the next price and quantity text slot. SwitchObject shows one item's details and
 * remembers it as the selection that Buy acts on, so a selection must be made before Buy.
 * LeaveShop destroys the items the player did not keep, hides the panel, starts the level and
 * saves. m_Items and m_Selected are the state these methods share.
 */
using System.Collections.Generic;
using Game;
using Item;
using Player;
using UnityEngine;
using UnityEngine.UI;

public class InterfaceShop : MonoBehaviour
{
    [SerializeField] protected GameObject m_Panel; // the shop panel (ShopManager's m_ShopPanel)
    [SerializeField] protected Text[] m_PriceTexts; // one per shop position, in ShopManager's order
    [SerializeField] protected Text[] m_QuantityTexts;
    [SerializeField] protected Text m_NameText; // selected item
    [SerializeField] protected Text m_DescriptionText;
    [SerializeField] protected Text m_StoryText;
    [SerializeField] protected Text m_AttackText;
    [SerializeField] protected Text m_LifeText;
    [SerializeField] protected Text m_SpecialText;
    [SerializeField] protected Text m_GoldText;
    [SerializeField] protected Text m_DialogueText; // shopkeeper's dialogue
    [SerializeField] protected Text m_LuckText;
    /// <summary>
    /// Same order as the text slots: the item at index n owns m_PriceTexts[n] and
    /// m_QuantityTexts[n].
    /// </summary>
    protected List<GameItem> m_Items = new List<GameItem>();
    protected GameItem m_Selected;

    /// <summary>
    /// Set in Awake, so it holds the last shop that woke.
    /// </summary>
    public static InterfaceShop Instance;

    private void Awake()
    {
        Instance = this;
    }

    // Destroys the shop's items but those the player took (equipped weapon or relic)
    public void ClearListItem()
    {
        foreach (GameItem item in m_Items)
        {
            if (item != null && !PlayerRelicManager.Instance.Relics.Contains(item.GetComponent<Relic>()) && item.GetComponent<Weapon>() != PlayerData.Instance.Inventory.Weapon)
            {
                Destroy(item.gameObject);
            }
        }
        m_Items.Clear();
    }

    public void AddItem(GameItem item)
    {
        // The slot is the current count, so the third item added gets index 2. Adding more items
        // than there are slots throws IndexOutOfRangeException.
        item.PriceText = m_PriceTexts[m_Items.Count];
        item.QuantityText = m_QuantityTexts[m_Items.Count];
        m_Items.Add(item);
    }

    public void SwitchObject(int i)
    {
        // i indexes m_Items in the order the items were added. An index out of range throws
        // ArgumentOutOfRangeException.
        GameItem item = m_Items[i];
        m_Selected = item;
        m_NameText.text = item.NameItem;
        m_DescriptionText.text = item.Description;
        m_StoryText.text = item.Story;
        m_AttackText.text = item.Attack;
        m_LifeText.text = item.Life;
        m_SpecialText.text = item.Special;
    }

    // The shop's Buy button: buys the selected item, then refreshes the shop's texts
    public void Buy()
    {
        // Needs SwitchObject to have run first; otherwise m_Selected is null.
        m_Selected.Buy();
        SetUIText();
    }

    public void SetUIText()
    {
        m_GoldText.text = PlayerData.Instance.Coin.ToString();
        foreach (GameItem item in m_Items)
        {
            // Rewrites every item's price text, for example a price of 25 shows as "25g".
            item.PriceText.text = item.Price + "g";
        }
    }

    public void ShowDialogue()
    {
        // Every message line of the shop dialogue chosen by GameManager's dialogue id, shown one
        // per line.
        m_DialogueText.text = string.Join("\n", WordingManager.Instance.GetDialogue(DialogueType.Shop, GameManager.Instance.GetDialID()).Messages);
    }

    public void ActiveDialogueLuck()
    {
        m_LuckText.text = WordingManager.Instance.GetWord(WordingId.LuckText) + " " + GameManager.Instance.Luck;
    }

    public void LeaveShop()
    {
        // Runs before the panel is hidden, so the list is emptied for the next visit.
        ClearListItem();
        m_Panel.SetActive(false);
        GameManager.Instance.StartLevel();
        SaveManager.Instance.SaveData(); // StartLevel resets the luck: the save holds it
    }
}
