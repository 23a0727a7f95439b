/*
 * Subclasses FXHitContainerBase without adding or overriding any member of its own.
 */
using UnityEngine;

public class FXHitContainerCombat : FXHitContainerBase {
}
