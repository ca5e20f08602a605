// The project's missing stickman body-part kind, as StickmanBodyparts uses it (None = no part).
public enum BodypartType { None, Head, Body, LArm, LArmPart, RArm, RArmPart, LLeg, LFoot, RLeg, RFoot }
