/*
 * Draws a wire box gizmo in the Scene view that follows the object's position, rotation and scale.
 * Its color and size depend on the placeholder type, so coins, items and patterns of different
 * widths can be told apart while laying out blocks.
 */
using UnityEngine;

public class InteractivePlaceHolder : MonoBehaviour
{
    public PlaceHolderType type;

    private void OnDrawGizmos()
    {
        // Setting the matrix first lets the boxes below, centred at Vector3.zero, take on the
        // object's own transform.
        Gizmos.matrix = transform.localToWorldMatrix;
        // A type with no case here draws nothing.
        switch (type)
        {
            case PlaceHolderType.Coin:
                Gizmos.color = Color.yellow;
                Gizmos.DrawWireCube(Vector3.zero, new Vector3(1, 1, 1));
                break;
            case PlaceHolderType.Collectable_Item:
                Gizmos.color = Color.blue;
                Gizmos.DrawWireCube(Vector3.zero, new Vector3(1, 1, 1));
                break;
            case PlaceHolderType.UniqueItem:
                Gizmos.color = Color.magenta;
                Gizmos.DrawWireCube(Vector3.zero, new Vector3(1, 1, 1));
                break;
            case PlaceHolderType.Pattern_1x1:
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(Vector3.zero, new Vector3(2, 5, 2));
                break;
            case PlaceHolderType.Rocket:
                Gizmos.color = Color.cyan;
                Gizmos.DrawWireCube(Vector3.zero, new Vector3(2, 5, 2));
                break;
            case PlaceHolderType.Pattern_1x2:
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(Vector3.zero, new Vector3(4, 5, 2));
                break;
            // The dynamic 1x2 pattern draws a second, slightly smaller box inside the 1x2 outline,
            // which sets it apart from the plain 1x2.
            case PlaceHolderType.Pattern_1x2_Dynamic:
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(Vector3.zero, new Vector3(4, 5, 2));
                Gizmos.DrawWireCube(Vector3.zero, new Vector3(3.5f, 5, 1.5f));
                break;
        }
    }
}
