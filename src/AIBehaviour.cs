/*
 * Stores four float tendency weights as a ScriptableObject asset, without logic.
 */
using UnityEngine;

public class AIBehaviour : ScriptableObject {
	public float splitTendency;
	public float additionalSupplyTendency;
	public float attackTendency;
	public float upgradeTendecy;
}
