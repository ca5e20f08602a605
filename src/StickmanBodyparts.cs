/*
 * Builds in the editor a serialized table of a stickman's body parts, each holding its object,
 * collider, rigidbody, sprite renderer and links to neighbouring parts, and answers lookups
 * against that table. OnValidate fills the table from the inspector fields and wires a tree rooted
 * at the body, with the head, arms and legs below it and one more part under each arm and leg.
 * Callers find a part by object, component or type, then walk the tree with GetPreviousPart and
 * GetNextParts, which turn the stored types back into entries through the type lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StickmanBodyparts : MonoBehaviour {
	[SerializeField] GameObject Head;
	[SerializeField] GameObject Body;
	[SerializeField] GameObject LArm;
	[SerializeField] GameObject LArmPart;
	[SerializeField] GameObject RArm;
	[SerializeField] GameObject RArmPart;
	[SerializeField] GameObject LLeg;
	[SerializeField] GameObject LFoot;
	[SerializeField] GameObject RLeg;
    [SerializeField] GameObject RFoot;

	/// <summary>
	/// Hidden in the inspector but still serialized, so the table OnValidate builds is saved with
	/// the object and is there at runtime.
	/// </summary>
	[SerializeField][HideInInspector] List<BodypartInfo> Bodyparts;

	/// <summary>
	/// Rebuilds the table from scratch on every validation, so reassigning or clearing a field
	/// replaces the old entries instead of adding duplicates.
	/// </summary>
	private void OnValidate() {
		Bodyparts = new List<BodypartInfo>();

		var headPart = AddPartInList(BodypartType.Head, Head);
		var bodyPart = AddPartInList(BodypartType.Body, Body);
		var lArmPart = AddPartInList(BodypartType.LArm, LArm);
		var lArmPart2 = AddPartInList(BodypartType.LArmPart, LArmPart);
		var rArmPart = AddPartInList(BodypartType.RArm, RArm);
		var rArmPart2 = AddPartInList(BodypartType.RArmPart, RArmPart);
		var lLegPart = AddPartInList(BodypartType.LLeg, LLeg);
		var lFootPart = AddPartInList(BodypartType.LFoot, LFoot);
		var rLegPart = AddPartInList(BodypartType.RLeg, RLeg);
		var rFootPart = AddPartInList(BodypartType.RFoot, RFoot);

		// Body is the root and is given no previous type here; every other part points one step
		// toward it.
		headPart.PreviousPartType = BodypartType.Body;
		lArmPart.PreviousPartType = BodypartType.Body;
		lArmPart2.PreviousPartType = BodypartType.LArm;
		rArmPart.PreviousPartType = BodypartType.Body;
		rArmPart2.PreviousPartType = BodypartType.RArm;
		lLegPart.PreviousPartType = BodypartType.Body;
		lFootPart.PreviousPartType = BodypartType.LLeg;
		rLegPart.PreviousPartType = BodypartType.Body;
		rFootPart.PreviousPartType = BodypartType.RLeg;

		// Links are set before the infos enter the list, which is fine because BodypartInfo is a
		// class and the list holds these same instances.
		lArmPart.NextPartsTypes.Add(BodypartType.LArmPart);
		rArmPart.NextPartsTypes.Add(BodypartType.RArmPart);
		lLegPart.NextPartsTypes.Add(BodypartType.LFoot);
		rLegPart.NextPartsTypes.Add(BodypartType.RFoot);
		bodyPart.NextPartsTypes.Add(BodypartType.Head);
		bodyPart.NextPartsTypes.Add(BodypartType.LArm);
		bodyPart.NextPartsTypes.Add(BodypartType.RArm);
		bodyPart.NextPartsTypes.Add(BodypartType.LLeg);
		bodyPart.NextPartsTypes.Add(BodypartType.RLeg);

		Bodyparts.Add(headPart);
		Bodyparts.Add(bodyPart);
		Bodyparts.Add(lArmPart);
		Bodyparts.Add(lArmPart2);
		Bodyparts.Add(rArmPart);
		Bodyparts.Add(rArmPart2);
		Bodyparts.Add(lLegPart);
		Bodyparts.Add(lFootPart);
		Bodyparts.Add(rLegPart);
		Bodyparts.Add(rFootPart);
		// Parts with no object assigned are left out, so lookups of their type give null.
		Bodyparts.RemoveAll((part) => part.GameObject == null);

		Debug.Log("Bodyparts linked");
	}

	/// <summary>
	/// When no object is assigned, returns an empty info that OnValidate links and then leaves out.
	/// Components the object lacks stay null in the info.
	/// </summary>
	static BodypartInfo AddPartInList(BodypartType type, GameObject go) {
		if (go == null)
			return new BodypartInfo();

		return new BodypartInfo() {
			Type = type,
			GameObject = go,
			Collider2D = go.GetComponent<Collider2D>(),
			Rigidbody2D = go.GetComponent<Rigidbody2D>(),
			SpriteRenderer = go.GetComponent<SpriteRenderer>()
		};
	}

	/// <summary>
	/// Returns the first match in list order. A null argument matches nothing, because entries with
	/// no object were removed.
	/// </summary>
	public BodypartInfo GetBodypart(GameObject go) {
		return Bodyparts.FirstOrDefault((part) => part.GameObject == go);
	}

	/// <summary>
	/// A null collider matches the first part whose object had no Collider2D; the rigidbody lookup
	/// below behaves the same way.
	/// </summary>
	public BodypartInfo GetBodypart(Collider2D col) {
		return Bodyparts.FirstOrDefault((part) => part.Collider2D == col);
	}

	public BodypartInfo GetBodypart(Rigidbody2D rb) {
		return Bodyparts.FirstOrDefault((part) => part.Rigidbody2D == rb);
	}

	public BodypartInfo GetBodypart(BodypartType type) {
		return Bodyparts.FirstOrDefault((part) => part.Type == type);
	}

	/// <summary>
	/// Returns null when the previous type is None, and also when the previous part's object was
	/// never assigned.
	/// </summary>
	public BodypartInfo GetPreviousPart(BodypartInfo part) {
		if (part.PreviousPartType == BodypartType.None)
			return null;
		return GetBodypart(part.PreviousPartType);
	}

	public IEnumerable<BodypartInfo> GetNextParts(BodypartInfo part) {

		// Returns null, not an empty sequence, for leaves such as the head or a foot, so callers
		// must check before iterating.
		if (part.NextPartsTypes.Count == 0)
			return null;

		var nextParts = new List<BodypartInfo>();
		foreach (var nextPart in part.NextPartsTypes) {
			// A child type whose object was not assigned yields a null entry, so the result can
			// contain nulls.
			nextParts.Add(GetBodypart(nextPart));
		}
		return nextParts;
	}

	[System.Serializable]
	public class BodypartInfo {
		public BodypartType Type;
		public GameObject GameObject;
		public Collider2D Collider2D;
		public Rigidbody2D Rigidbody2D;
		public SpriteRenderer SpriteRenderer;
		public BodypartType PreviousPartType;
		public List<BodypartType> NextPartsTypes = new List<BodypartType>();
	}
}
