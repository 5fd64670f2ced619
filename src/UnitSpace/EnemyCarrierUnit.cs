/*
 * Holds an enemy carrier's passengers and the route nodes it cycles through. InitEC loads the
 * reload and unload nodes for the zone of the current node, finds the three born-point groups
 * among the children, and calls SetBornPoints. SetBornPoints maps each seat in TransportData to a
 * born point, takes a pooled unit for it, parents the unit to the carrier and parks it under
 * StayOnCarrier. UnloadEnemies later shows the passengers and starts one coroutine per unit. After
 * that seat's wait time, the coroutine detaches the unit and gives it a jump-off executor chosen
 * by carrier type. EnemyUnitList is shared by these steps and shrinks as units leave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace UnitSpace {
    public class EnemyCarrierUnit : Unit {

        public CarrierData TransportData;
        public List<Transform> EnemyBornPoints = new List<Transform>();
        /// <summary>
        /// Rebuilt by SetBornPoints; entries are removed as each UnloadEnemy coroutine detaches its
        /// unit, and IsCarrierEmpty reads the count.
        /// </summary>
        public List<Unit> EnemyUnitList = new List<Unit>();

        public int TransportCounter = 0;

        //properties for navigation
        public int MovingZoneIdx;

        public List<ReloadNode> ReloadNodes = new List<ReloadNode>();
        public List<UnloadNode> UnloadNodes = new List<UnloadNode>();
        public UnityEngine.Vector3 ToUnloadMoveDir = UnityEngine.Vector3.zero;
        /// <summary>
        /// Index of the next reload node to visit; EnemyCarrierReloadExcutor advances it modulo
        /// ReloadNodes.Count.
        /// </summary>
        public int CurrentReloadPointIndex = 0;
        /// <summary>
        /// When true, SetBornPoints swaps the left and right born-point groups.
        /// </summary>
        public bool isChangeDir = false;
        GameObject LeftBornPoints = null;
        GameObject RightBornPoints = null; 
        GameObject BackBornPoints = null; 
        public void InitEC() {
            this.MovingZoneIdx = unitNav.currentNode.zone;
            this.ReloadNodes = Main.Instance.NavNodeManager.GetReloadNodesInZone( this.MovingZoneIdx );
            this.UnloadNodes = Main.Instance.NavNodeManager.GetUnloadNodesInZone( this.MovingZoneIdx );

            // Starts as the current node's position. EnemyCarrierReloadExcutor later compares it
            // by dot product and replaces it when the sign is negative.
            ToUnloadMoveDir = unitNav.currentNode.transform.position;
            InitBornPoints();
            // InitBornPoints must run first, because SetBornPoints reads the children of the three
            // groups.
            SetBornPoints();

        }
        public void InitBornPoints()
        {
            LeftBornPoints = this.gameObject.FindChildByName( "LeftPointSet" );
            RightBornPoints = this.gameObject.FindChildByName( "RightPointSet" );
            BackBornPoints = this.gameObject.FindChildByName( "BackPointSet" );
        }
        public void SetBornPoints()
        {
            NavigationNode node = unitNav.currentNode;
            Vector3 nodePosition = node.transform.position;
            Vector3 dir = Main.Instance.Player.gameObject.transform.position - this.transform.position;
            Vector3 dir2 = Vector3.Cross( nodePosition, dir );
            // The list is rebuilt from scratch, so repeated calls do not stack points.
            EnemyBornPoints.Clear();
            
            // reset point


            for (int i = 0; i < TransportData.capability; i++) {
                // Ids 0–2 are children of one side group and 3 is the back group's first child.
                // Ids from 4 up are children of the other side at id − 4, and isChangeDir swaps
                // the sides. Example: id 5 with isChangeDir false is RightPointSet child 1.
                int id = TransportData.getBornPointId( i );
                if ( id < 3 )
                {
                    if(isChangeDir == false)
                        EnemyBornPoints.Add( LeftBornPoints.transform.GetChild( id ) );
                    else
                        EnemyBornPoints.Add( RightBornPoints.transform.GetChild( id ) );
                }
                else if ( id == 3 )
                {
                    EnemyBornPoints.Add( BackBornPoints.transform.GetChild( 0 ) );
                }
                else
                {
                    if ( isChangeDir == false )
                        EnemyBornPoints.Add( RightBornPoints.transform.GetChild( id - 4 ) );
                    else
                        EnemyBornPoints.Add( LeftBornPoints.transform.GetChild( id - 4 ) );
                }
            }


            // One passenger is made per born point; e.g. with capability 5, seats 3 and 4 both use
            // enemyUnit3.
            EnemyUnitList.Clear();

            for (int i = 0; i < EnemyBornPoints.Count; i++) {
                UnitData unitData = null;
                
                if (i == 0) {
                    unitData = ConfigDataManager.Instance.GetUnitData(TransportData.enemyUnit0);
                } else if (i == 1) {
                    unitData = ConfigDataManager.Instance.GetUnitData(TransportData.enemyUnit1);
                } else if (i == 2) {
                    unitData = ConfigDataManager.Instance.GetUnitData(TransportData.enemyUnit2);
                } else {
                    unitData = ConfigDataManager.Instance.GetUnitData(TransportData.enemyUnit3);
                }
                GameObject go = Main.Instance.MissionManager.EnemyManager.unitPool.GetUnitCharacter(unitData.unitAssetData);
                
                
                // A null from the pool leaves that seat without a passenger.
                if (go != null) {

                    Unit eunit = go.GetComponent<Unit>();
                    if (eunit == null) 
                        eunit = go.AddComponent<Unit>();

                    eunit.Init(unitData);
                    // The agent is disabled while the unit rides, so navigation does not move it
                    // while it is parented to the carrier.
                    eunit.unitNav.navMeshAgent.enabled = false;
                    eunit.Carrier = this;
                    go.transform.parent = this.gameObject.transform;
                    go.transform.position = EnemyBornPoints[i].position;
                    go.transform.forward = EnemyBornPoints[i].forward;
                    // Clears the unit's executors before queuing StayOnCarrier.
                    eunit.mind.CancelAllExcutors();
                    Executor stay = new StayOnCarrier(eunit.mind);
                    stay.AddToMind();

                    EnemyUnitList.Add(eunit);
                    // In the two named missions, the first passenger gets a target camera, passed
                    // 0.5 and 2 respectively.
                    if ( Main.Instance.MissionManager.CurrentMission == "mis_fc2_01" )
                    {
                        if ( i == 0)
                        {
                            Main.Instance.Player.CreatTargetCamera( eunit.gameObject.transform, 0.5f );
                        }
                    }

                    if ( Main.Instance.MissionManager.CurrentMission == "mis_fc2_02" )
                    {
                        if ( i == 0 )
                        {
                            Main.Instance.Player.CreatTargetCamera( eunit.gameObject.transform, 2f );
                        }
                    }
                }
            }

            // drone soldiers stay on the carrier
            if (this.prop.type == UnitProp.Type.Helicopter) {
                // These passengers stay hidden until UnloadEnemies shows them again.
                HideEnemy();
            }

        }


        public void UnloadEnemies() {
            ShowEnemy();


            // Wait time and landing index come from per-seat fields, and every index from 3 up
            // reads the seat 3 fields.
            for (int i = 0; i < EnemyUnitList.Count; i++) {
                // let them jump off later
                float wait_time = 0f;
                int groundIndex = 0;
                if (i == 0) {
                    wait_time = TransportData.enemyWaitTime0;
                    groundIndex = TransportData.enemyDGroundIndex0;
                } else if (i == 1) {
                    wait_time = TransportData.enemyWaitTime1;
                    groundIndex = TransportData.enemyDGroundIndex1;
                } else if (i == 2) {
                    wait_time = TransportData.enemyWaitTime2;
                    groundIndex = TransportData.enemyDGroundIndex2;
                } else {
                    wait_time = TransportData.enemyWaitTime3;
                    groundIndex = TransportData.enemyDGroundIndex3;
                }

                Unit u = EnemyUnitList[i];
                // The coroutines run on this component, so they stop if the carrier object is
                // deactivated or destroyed before the wait ends.
                StartCoroutine(UnloadEnemy(u, wait_time, groundIndex));
            }
        }

        public bool IsCarrierEmpty() {
            return (EnemyUnitList.Count == 0);
        }

        // transport times are not set to infinity and
        // times limit equals transported times
        public bool IsTransportationTerminate() {
            // The test uses equality; e.g. transportTimes 2 is met only when TransportCounter is
            // exactly 2.
            return this.TransportData.transportTimes != -1 &&
                   this.TransportData.transportTimes == this.TransportCounter;
        }

        private IEnumerator UnloadEnemy(Unit unit, float wait_time, int groundIndex) {
            yield return new WaitForSeconds(wait_time);

            // may be dead
            if (unit != null && !unit.isDead) {
                // The unit is detached from the carrier before its jump executor takes over.
                unit.gameObject.transform.SetParent(null);
                unit.mind.CancelAllExcutors();
                unit.Carrier = null;

                Executor excutor = null;
                if (this.prop.type == UnitProp.Type.Jeep) {
                    excutor = new JumpOffJeepExecutor(unit.mind, this, groundIndex);
                }
                else if (this.prop.type == UnitProp.Type.EnemyCarrier) {
                    excutor = new JumpOffCarrier(unit.mind, this, groundIndex);
                }
                else if (this.prop.type == UnitProp.Type.Helicopter) {
                    excutor = new SlipDownRopeExecutor(unit.mind, this, groundIndex);
                }
                else {
                    Debug.Log("wrong carrier type!");
                }
                excutor.AddToMind();
                // Removing the unit here is what eventually makes IsCarrierEmpty true.
                EnemyUnitList.Remove(unit);
            }
        }

        public void HideEnemy() {
            for (int i = 0; i < EnemyUnitList.Count; i++) {
                EnemyUnitList[i].gameObject.SetActive(false);
            }
        }

        public void ShowEnemy() {
            for (int i = 0; i < EnemyUnitList.Count; i++) {
                EnemyUnitList[i].gameObject.SetActive(true);
            }
        }

    }
}
