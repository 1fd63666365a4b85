/*
 * Shows one held item at a time by activating the child of itemsParent at the requested index,
 * hiding all the others. The static GiveItem and RemoveAllItems events from Quest drive it while
 * this component is enabled. allItems only supplies the logged name, so an index must be valid for
 * both allItems and the child list.
 */
using UnityEngine;

public class PlayerItemsManager : MonoBehaviour
{
    [SerializeField] private string[] allItems;
    [SerializeField] private Transform itemsParent;

    private void OnEnable()
    {
        Quest.GiveItem += ChooseItem;
        Quest.RemoveAllItems += RemoveAllItems;
    }

    private void OnDisable()
    {
        Quest.GiveItem -= ChooseItem;
        Quest.RemoveAllItems -= RemoveAllItems;
    }

    public void ChooseItem(int index)
    {
        // Проверяем корректность индекса
        if (index < 0 || index >= allItems.Length)
        {
            Debug.LogError("Ошибка массива при выдаче предметов");
            return;
        }

        if (itemsParent.childCount <= index)
        {
            Debug.LogError("Количество дочерних предметов родителя предметов меньше или равно запрашиваемый индекс");
            return;
        }

        // Every child is hidden first, so only the chosen one stays active.
        RemoveAllItems();

        // Активируем выбранный предмет
        itemsParent.GetChild(index).gameObject.SetActive(true);

        // Выводим в консоль
        Debug.Log("Activated item: " + allItems[index]);
    }

    public void RemoveAllItems()
    {
        for (int i = 0; i < itemsParent.childCount; i++)
        {
            itemsParent.GetChild(i).gameObject.SetActive(false);
        }
    }
}
