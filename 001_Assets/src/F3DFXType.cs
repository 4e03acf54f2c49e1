/*
 * Lists twelve effect kinds, numbered from zero in declared order.
 */
using UnityEngine;

public enum F3DFXType
{
	Vulcan,
	SoloGun,
	Sniper,
	ShotGun,
	Seeker,
	RailGun,
	PlasmaGun,
	PlasmaBeam,
	PlasmaBeamHeavy,
	LightningGun,
	FlameRed,
	LaserImpulse
}
