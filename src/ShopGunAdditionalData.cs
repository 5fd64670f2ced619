/*
 * Holds one gun's shop display data: its name, shop and girl locator placement, and for each
 * attachment part a position, a view angle, a two-value axis and a sparkle position. Each value is
 * stored as a separate private float tagged with XmlBridge's Schema attribute. There are no
 * setters or constructor, so values arrive only when the fields are filled from outside, as the
 * shop controller's data import does. Read-only properties assemble the floats into new Vector3 or
 * Vector2 values on each read. Two lookup methods turn a part-name string into that part's view
 * angle or axis.
 */
using UnityEngine;
using XmlBridge;

public class ShopGunAdditionalData {
	[Schema(SchemaAccess.External)]
	private string gunName;
	[Schema(SchemaAccess.External)]
	private float shopLocatorX;
	[Schema(SchemaAccess.External)]
	private float shopLocatorY;
	[Schema(SchemaAccess.External)]
	private float shopLocatorZ;
	[Schema(SchemaAccess.External)]
	private float shopLocatorEulerX;
	[Schema(SchemaAccess.External)]
	private float shopLocatorEulerY;
	[Schema(SchemaAccess.External)]
	private float shopLocatorEulerZ;
	[Schema(SchemaAccess.External)]
	private float girlLocatorX;
	[Schema(SchemaAccess.External)]
	private float girlLocatorY;
	[Schema(SchemaAccess.External)]
	private float girlLocatorZ;
	[Schema(SchemaAccess.External)]
	private float girlLocatorEulerX;
	[Schema(SchemaAccess.External)]
	private float girlLocatorEulerY;
	[Schema(SchemaAccess.External)]
	private float girlLocatorEulerZ;
	/// <summary>
	/// The per-part angle fields have no property. They are read only through GetViewAngleByName.
	/// </summary>
	[Schema(SchemaAccess.External)]
	private float ammoX;
	[Schema(SchemaAccess.External)]
	private float ammoY;
	[Schema(SchemaAccess.External)]
	private float ammoZ;
	[Schema(SchemaAccess.External)]
	private float ammoAngle;
	[Schema(SchemaAccess.External)]
	private float magazineX;
	[Schema(SchemaAccess.External)]
	private float magazineY;
	[Schema(SchemaAccess.External)]
	private float magazineZ;
	[Schema(SchemaAccess.External)]
	private float magazineAngle;
	[Schema(SchemaAccess.External)]
	private float infraredX;
	[Schema(SchemaAccess.External)]
	private float infraredY;
	[Schema(SchemaAccess.External)]
	private float infraredZ;
	[Schema(SchemaAccess.External)]
	private float infraredAngle;
	[Schema(SchemaAccess.External)]
	private float sightX;
	[Schema(SchemaAccess.External)]
	private float sightY;
	[Schema(SchemaAccess.External)]
	private float sightZ;
	[Schema(SchemaAccess.External)]
	private float sightAngle;
	[Schema(SchemaAccess.External)]
	private float stockX;
	[Schema(SchemaAccess.External)]
	private float stockY;
	[Schema(SchemaAccess.External)]
	private float stockZ;
	[Schema(SchemaAccess.External)]
	private float stockAngle;
	[Schema(SchemaAccess.External)]
	private float muzzleX;
	[Schema(SchemaAccess.External)]
	private float muzzleY;
	[Schema(SchemaAccess.External)]
	private float muzzleZ;
	[Schema(SchemaAccess.External)]
	private float muzzleAngle;
	[Schema(SchemaAccess.External)]
	private float barrelX;
	[Schema(SchemaAccess.External)]
	private float barrelY;
	[Schema(SchemaAccess.External)]
	private float barrelZ;
	[Schema(SchemaAccess.External)]
	private float barrelAngle;
	[Schema(SchemaAccess.External)]
	private float axisA;
	[Schema(SchemaAccess.External)]
	private float axisC;
	[Schema(SchemaAccess.External)]
	private float ammoAxisA;
	[Schema(SchemaAccess.External)]
	private float ammoAxisC;
	[Schema(SchemaAccess.External)]
	private float magazineAxisA;
	[Schema(SchemaAccess.External)]
	private float magazineAxisC;
	[Schema(SchemaAccess.External)]
	private float infraredAxisA;
	[Schema(SchemaAccess.External)]
	private float infraredAxisC;
	[Schema(SchemaAccess.External)]
	private float sightAxisA;
	[Schema(SchemaAccess.External)]
	private float sightAxisC;
	[Schema(SchemaAccess.External)]
	private float stockAxisA;
	[Schema(SchemaAccess.External)]
	private float stockAxisC;
	[Schema(SchemaAccess.External)]
	private float muzzleAxisA;
	[Schema(SchemaAccess.External)]
	private float muzzleAxisC;
	[Schema(SchemaAccess.External)]
	private float barrelAxisA;
	[Schema(SchemaAccess.External)]
	private float barrelAxisC;
	[Schema(SchemaAccess.External)]
	private float sparkleAmmoX;
	[Schema(SchemaAccess.External)]
	private float sparkleAmmoY;
	[Schema(SchemaAccess.External)]
	private float sparkleAmmoZ;
	[Schema(SchemaAccess.External)]
	private float sparkleMagX;
	[Schema(SchemaAccess.External)]
	private float sparkleMagY;
	[Schema(SchemaAccess.External)]
	private float sparkleMagZ;
	[Schema(SchemaAccess.External)]
	private float sparkleInfraredX;
	[Schema(SchemaAccess.External)]
	private float sparkleInfraredY;
	[Schema(SchemaAccess.External)]
	private float sparkleInfraredZ;
	[Schema(SchemaAccess.External)]
	private float sparkleSightX;
	[Schema(SchemaAccess.External)]
	private float sparkleSightY;
	[Schema(SchemaAccess.External)]
	private float sparkleSightZ;
	[Schema(SchemaAccess.External)]
	private float sparkleStockX;
	[Schema(SchemaAccess.External)]
	private float sparkleStockY;
	[Schema(SchemaAccess.External)]
	private float sparkleStockZ;
	[Schema(SchemaAccess.External)]
	private float sparkleMuzzleX;
	[Schema(SchemaAccess.External)]
	private float sparkleMuzzleY;
	[Schema(SchemaAccess.External)]
	private float sparkleMuzzleZ;
	[Schema(SchemaAccess.External)]
	private float sparkleBarrelX;
	[Schema(SchemaAccess.External)]
	private float sparkleBarrelY;
	[Schema(SchemaAccess.External)]
	private float sparkleBarrelZ;
	
	public string GunName {
		get {
			return gunName;
		}
	}
	/// <summary>
	/// Vector3 is a value type, so changing the returned vector never changes the stored fields.
	/// Each read builds a fresh copy.
	/// </summary>
	public Vector3 ShopLocatorPos {
		get {
			return new Vector3(shopLocatorX, shopLocatorY, shopLocatorZ);
		}
	}
	public Vector3 ShopLocatorEuler {
		get {
			return new Vector3(shopLocatorEulerX, shopLocatorEulerY, shopLocatorEulerZ);
		}
	}
	public Vector3 GirlLocatorPos {
		get {
			return new Vector3(girlLocatorX, girlLocatorY, girlLocatorZ);
		}
	}
	public Vector3 GirlLocatorEuler {
		get {
			return new Vector3(girlLocatorEulerX, girlLocatorEulerY, girlLocatorEulerZ);
		}
	}
	public Vector3 AmmoPos {
		get {
			return new Vector3(ammoX, ammoY, ammoZ);
		}
	}
	public Vector3 MagazinePos {
		get {
			return new Vector3(magazineX, magazineY, magazineZ);
		}
	}
	public Vector3 InfraredPos {
		get {
			return new Vector3(infraredX, infraredY, infraredZ);
		}
	}
	public Vector3 SightPos {
		get {
			return new Vector3(sightX, sightY, sightZ);
		}
	}
	public Vector3 StockPos {
		get {
			return new Vector3(stockX, stockY, stockZ);
		}
	}
	public Vector3 MuzzlePos {
		get {
			return new Vector3(muzzleX, muzzleY, muzzleZ);
		}
	}
	public Vector3 BarrelPos {
		get {
			return new Vector3(barrelX, barrelY, barrelZ);
		}
	}
	public float AxisA {
		get {
			return axisA;
		}
	}
	public float AxisC {
		get {
			return axisC;
		}
	}
	/// <summary>
	/// Packing puts A in x and C in y. For example, ammoAxisA 30 and ammoAxisC 10 give (30, 10).
	/// </summary>
	public Vector2 AmmoAxis {
		get {
			return new Vector2(ammoAxisA, ammoAxisC);
		}
	}
	public Vector2 MagazineAxis {
		get {
			return new Vector2(magazineAxisA, magazineAxisC);
		}
	}
	public Vector2 InfraredAxis {
		get {
			return new Vector2(infraredAxisA, infraredAxisC);
		}
	}
	public Vector2 SightAxis {
		get {
			return new Vector2(sightAxisA, sightAxisC);
		}
	}
	public Vector2 StockAxis {
		get {
			return new Vector2(stockAxisA, stockAxisC);
		}
	}
	public Vector2 MuzzleAxis {
		get {
			return new Vector2(muzzleAxisA, muzzleAxisC);
		}
	}
	public Vector2 BarrelAxis {
		get {
			return new Vector2(barrelAxisA, barrelAxisC);
		}
	}
	public Vector3 SparkleAmmoPos {
		get {
			return new Vector3(sparkleAmmoX, sparkleAmmoY, sparkleAmmoZ);
		}
	}
	public Vector3 SparkleMagazinePos {
		get {
			return new Vector3(sparkleMagX, sparkleMagY, sparkleMagZ);
		}
	}
	public Vector3 SparkleInfraredPos {
		get {
			return new Vector3(sparkleInfraredX, sparkleInfraredY, sparkleInfraredZ);
		}
	}
	public Vector3 SparkleSightPos {
		get {
			return new Vector3(sparkleSightX, sparkleSightY, sparkleSightZ);
		}
	}
	public Vector3 SparkleStockPos {
		get {
			return new Vector3(sparkleStockX, sparkleStockY, sparkleStockZ);
		}
	}
	public Vector3 SparkleMuzzlePos {
		get {
			return new Vector3(sparkleMuzzleX, sparkleMuzzleY, sparkleMuzzleZ);
		}
	}
	public Vector3 SparkleBarrelPos {
		get {
			return new Vector3(sparkleBarrelX, sparkleBarrelY, sparkleBarrelZ);
		}
	}
	
	/// <summary>
	/// The part name is matched by exact, case-sensitive ordinal comparison against seven names.
	/// For example, "sight", null or any other string logs "wrong part name!" and returns 0.
	/// </summary>
	public float GetViewAngleByName(string part_name){
		float view_angle = 0.0f;
		if(string.Equals(part_name, "Sight")){
			view_angle = sightAngle;
		}else if(string.Equals(part_name, "Ammo")){
			view_angle = ammoAngle;
		}else if(string.Equals(part_name, "Barrel")){
			view_angle = barrelAngle;
		}else if(string.Equals(part_name, "Muzzle")){
			view_angle = muzzleAngle;
		}else if(string.Equals(part_name, "Stock")){
			view_angle = stockAngle;
		}else if(string.Equals(part_name, "Infrared")){
			view_angle = infraredAngle;
		}else if(string.Equals(part_name, "Magazine")){
			view_angle = magazineAngle;
		}else{
			Debug.Log("wrong part name!");
			view_angle = 0.0f;
		}
		
		return view_angle;
	}
	
	/// <summary>
	/// This matches the same seven names as GetViewAngleByName and returns that part's packed axis.
	/// An unmatched name logs and returns Vector2.zero, which cannot be told apart from a
	/// configured (0, 0) axis.
	/// </summary>
	public Vector2 GetViewAxisByName(string part_name){
		Vector2 view_axis = Vector2.zero;
		if(string.Equals(part_name, "Sight")){
			view_axis = SightAxis;
		}else if(string.Equals(part_name, "Ammo")){
			view_axis = AmmoAxis;
		}else if(string.Equals(part_name, "Barrel")){
			view_axis = BarrelAxis;
		}else if(string.Equals(part_name, "Muzzle")){
			view_axis = MuzzleAxis;
		}else if(string.Equals(part_name, "Stock")){
			view_axis = StockAxis;
		}else if(string.Equals(part_name, "Infrared")){
			view_axis = InfraredAxis;
		}else if(string.Equals(part_name, "Magazine")){
			view_axis = MagazineAxis;
		}else{
			Debug.Log("wrong part name!");
			view_axis = Vector2.zero;
		}
		
		return view_axis;
	}
}
