/*
 * Lists the reasons an on-demand offer code can be refused, from offer state such as paused,
 * capped or expired to user targeting and server errors; the enum holds no logic.
 */
using System.Security.Cryptography;
using UnityEngine;
using LitJson;

namespace Batch {
	#region ODM
	/// <summary>
	/// On-demand offers error info type.
	///
    /// <para>https://batchcom.atlassian.net/wiki/spaces/BDOC/pages/63504532/On-Demand+Offers#On-DemandOffers-Erreurs </para>
    /// 
    /// </summary>
	public enum CodeErrorInfoType {
	    OFFER_PAUSED,
        OFFER_ALREADY_ACQUIRED,
        ALREADY_CONSUMED,
        OFFER_CAPPED,
        OFFER_EXPIRED,
        UNKNOWN_CODE,
        MISSING_CONDITIONS,
        OFFER_UNSUPPORTED,
        OFFER_NOT_STARTED,
        USER_NOT_TARGETED,
        SERVER_ERROR
    }
	#endregion
}
