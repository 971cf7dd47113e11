/*
 * Extends the drawing view builder so that building a document also places a number marker for
 * each paint-by element. It shows the element's color index at the element's stored position. The
 * markers are kept in m_numbers so the next build can destroy them first.
 */
namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PaintByViewBuilder : DrawingViewBuilder
{
    [SerializeField]
    GameObject m_numberPrefab;

    [SerializeField]
    GameObject m_numbersParent;

    public List<GameObject> m_numbers;

    public override void BuildNewDocument(Document doc)
    {
        base.BuildNewDocument(doc);
        // Clearing must come first, otherwise markers from the previously built document would
        // stay on screen next to the new ones.
        ClearAllNumbers();
        // The document must be a PaintByDocument. The as-cast gives null otherwise, and reading
        // elements then throws.
        BuildNumbers((doc as PaintByDocument).elements);
    }

    private void ClearAllNumbers()
    {
        foreach (GameObject num in m_numbers) {
            DestroyObject(num);
        }
        m_numbers.Clear();
    }

    private void BuildNumbers(PaintByElementContainer elements) {
        foreach (PaintByElement el in elements.children.Values) {
            GameObject number = Instantiate<GameObject>(m_numberPrefab);
            m_numbers.Add(number);
            // For an element with id 4 and color index 2 the name becomes "number_id=4_clr=2".
            number.name = "number_id=" + el.id +"_clr=" + el.colorIndex;
            number.transform.SetParent(m_numbersParent.transform);
            // Set after SetParent, so the position is relative to m_numbersParent.
            number.transform.localPosition = el.numberPosition;
            Text text = number.GetComponentInChildren<Text>();
            text.text = el.colorIndex.ToString();
        }
    }
}
}
