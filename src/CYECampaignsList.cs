/*
 * Holds campaign descriptions in a list that starts empty, never null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CYECampaignsList : MonoBehaviour {
	public List<CYECampaignDescription> Campaigns = new List<CYECampaignDescription>();
}
