using UnityEngine;

/// <summary>
/// Shows one double page at a time. The records are the children of a double page and stay hidden
/// until opened.
/// </summary>
public class Diary : MonoBehaviour
{
    [SerializeField] private GameObject[] doublePages;

    public void OpenDoublePage(int index)
    {
        for (int i = 0; i < doublePages.Length; i++)
        {
            doublePages[i].SetActive(i == index);
        }
    }

    public void OpenRecord(int doublePage, int record)
    {
        OpenDoublePage(doublePage);
        doublePages[doublePage].transform.GetChild(record).gameObject.SetActive(true);
    }
}
