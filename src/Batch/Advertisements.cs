using UnityEngine;
using System.Security.Cryptography;

namespace Batch {
	/// <summary>
	/// Receives the placement name.
	/// </summary>
	public delegate void AdAvailableForPlacementHandler(string placement);

	#region Ads
	/// <summary>
	/// Members have implicit values 0 to 3 in declaration order, so inserting or reordering members
	/// changes their numbers.
	/// </summary>
	public enum AdsError {
		NETWORK_ERROR,         /** [EN] Request failed with a network error. | [FR] La requête a échoué suite à une erreur réseau. */
		NO_AD_AVAILABLE,       /** [EN] Request succeeded but no ad was available. | [FR] La requête a réussi mais aucune publicité n'était disponible. */
		UNKNOWN_PLACEMENT,     /** [EN] Given placement was not found or not activated. | [FR] La zone de placement fournit est introuvable ou n'a pas été activée sur le dashboard. */
		UNEXPECTED_ERROR       /** [EN] Unexpected error. | [FR] Erreur inconnue. */
	}
	#endregion
}
