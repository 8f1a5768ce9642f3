/*
 * Empty base component for the entries GenericListUI holds; subclasses add the content.
 */
using UnityEngine;

public class GenericListItem : MonoBehaviour
{
}
