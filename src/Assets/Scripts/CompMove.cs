/*
 * Names the kinds of computer move; None is the zero default.
 */
using UnityEngine;

public enum CompMove{None, Split, Upgrade, Supply, Attack};
