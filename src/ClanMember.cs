/*
 * Holds one clan member's profile as plain mutable fields, filled either through the full
 * constructor or through an object initializer such as the join-request parsing in ClanMessage.
 */
using System;
using Facebook.Unity;
using UnityEngine;

public class ClanMember {
	public const float SLACKING=3f;
	public const float INACTIVE=7f;
	public const int CHEAT_POWER=15000;
	
	public string id;
	public string name;
	public int	fame;
	public int	level;
	public int	power;
	public int	icon;
	public float inactivity;
	public ClanRole	role;
	public bool	online;
    public bool quarantine;

	/// <summary>
	/// Left empty so the object-initializer form can be used; any field not set there keeps its
	/// default value.
	/// </summary>
	public ClanMember() {
	}

	public ClanMember(string _id, string _name, bool _online, ClanRole _role, int _fame, int _level, int _power, int _icon, float _inactivity, bool _quarantine) {
		id=_id;
		name=_name;
		online=_online;
		role=_role;
		fame=_fame;
		level=_level;
		power=_power;
		icon=_icon;
		inactivity=_inactivity;
		quarantine=_quarantine;
	}

    public override string ToString() {
        return System.String.Format("Name: {0}, Role: {1}, Online: {2}, Fame: {3}, Level: {4}, Power: {5}, Icon: {6}, ID: {7} Inactive: {8} Quarantine: {9}", name, role, online, fame, level, power, icon, id, inactivity,quarantine);
    }
}
