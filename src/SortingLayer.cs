/*
 * Keeps every Renderer on this GameObject on an inspector-chosen sorting layer and order. The two
 * setters write the value into the field and then into each Renderer. Awake and OnValidate both
 * route the serialized values through these setters, and because of ExecuteInEditMode the changes
 * show in the editor right away.
 */
using UnityEngine;

/// <summary>
/// Attachabe to some objay to manipulated Renderer(2D) sortingLayer and orderInLayer
/// 目的:シーン上でスプライトの重なりを管理コスト軽く実施
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour
{
    /// <summary>
    /// SortingLayerAttribute, declared at the end of this file, is an empty PropertyAttribute that
    /// only marks this field.
    /// </summary>
    [SortingLayer]
    [SerializeField]
    private string layerName = "Default";

    [SerializeField]
    private int orderInLayer;

    private Renderer _renderer;

    // Use this for initialization
    private void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    private void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    public string LayerName
    {
        get
        {
            return layerName;
        }
        set
        {
            layerName = value;
            // Only the Renderers on this GameObject are updated; child objects keep their own
            // sorting.
            foreach (var render in GetComponents<Renderer>())
            {
                render.sortingLayerName = layerName;
            }
        }
    }

    public int OrderInLayer
    {
        get
        {
            return orderInLayer;
        }
        set
        {
            orderInLayer = value;
            foreach (var render in GetComponents<Renderer>())
            {
                render.sortingOrder = orderInLayer;
            }
        }
    }
}

internal class SortingLayerAttribute : PropertyAttribute
{
}
