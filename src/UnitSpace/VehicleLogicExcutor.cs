/*
 * Top-level executor for vehicles that chooses per-type child behaviour. OnStart cancels any
 * children and queues the war-time executor matching the unit's prop type. OnKilled and
 * OnExplosionKilled cancel the children and queue the matching death executor. For carriers, jeeps
 * and helicopters they also raise the mission manager's kill counts. A type not listed gets no
 * child.
 */
using System;
using UnityEngine;

namespace UnitSpace
{
    public class VehicleLogicExcutor : Executor
    {
        public VehicleLogicExcutor(UnitMind mind) : base(mind)
        {
        }
        public override void OnStart()
        {
            // Clearing first means that starting this executor leaves only the per-type child
            // queued below.
            CancelChildren();
            if(_mind.unit.prop.type == global::UnitProp.Type.TankTest)
            {
                // TankTest uses the turret-driven route executor; the other listed types hand off
                // to their own war-time executors.
                Executor executor = new VehicleWarTimeExcutor(_mind, false, true);
                executor.AddToMind();
            }
            else if(_mind.unit.prop.type == global::UnitProp.Type.EnemyCarrier)
            {
                Executor executor = new CarrierWarTimeExecutor(_mind);
                executor.AddToMind();
            }
            else if(_mind.unit.prop.type == global::UnitProp.Type.Jeep)
            {
                Executor executor = new JeepWarTimeExecutor(_mind);
                executor.AddToMind();
            }
            else if(_mind.unit.prop.type == global::UnitProp.Type.Panzer)
            {
                Executor executor = new PanzerWarTimeExecutor(_mind);
                executor.AddToMind();
            }
            else if(_mind.unit.prop.type == global::UnitProp.Type.Helicopter)
            {
                Executor executor = new CopterWarTimeExecutor(_mind);
                executor.AddToMind();
            }
            else if(_mind.unit.prop.type == global::UnitProp.Type.Fighter)
            {
                Executor executor = new FighterWarTimeExecutor(_mind);
                executor.AddToMind();
            }
            else if(_mind.unit.prop.type == global::UnitProp.Type.Drone)
            {
                Executor executor = new DroneWarTimeExecutor(_mind);
                executor.AddToMind();
            }
        }
        public override string GetName()
        {
            return "VehicleLogicExcutor";
        }
        
        public override Color GetColor()
        {
            return Color.black;
        }
        /// <summary>
        /// The unit type decides the death executor. TankTest and Panzer use bomb executors, while
        /// Helicopter and Fighter share AirCraftFallExecutor.
        /// </summary>
        public override void OnKilled(Unit.ProcessHitParams prms)
        {
            Debug.Log("tank bomb");
            CancelChildren();

            if (_mind.unit.prop.type == global::UnitProp.Type.TankTest)
            {
                Executor executor = new TankBombExcutor(_mind);
                executor.AddToMind();
            }
            else if (_mind.unit.prop.type == UnitProp.Type.EnemyCarrier)
            {
                Executor executor = new CarrierBombExecutor(_mind);
                executor.AddToMind();
                // Kill counts are raised only for carriers, jeeps and helicopters; the other types
                // die without a count here.
                SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentEnemyCarrierKill += 1; 
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Jeep)
            {
                Executor executor = new JeepBombExecutor(_mind);
                executor.AddToMind();
                SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentJeepKill += 1; 
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Panzer)
            {
                Executor executor = new PanzerBombExecutor(_mind);
                executor.AddToMind();
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Helicopter)
            {
                SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentHelicopterKill += 1;
                
                Executor executor = new AirCraftFallExecutor(_mind);
                executor.AddToMind();
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Fighter)
            {
                Executor executor = new AirCraftFallExecutor(_mind);
                executor.AddToMind();
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Drone)
            {
                Executor executor = new DroneBombExecutor(_mind);
                executor.AddToMind();
            }
        }

        /// <summary>
        /// Runs the base handling and passes the hit collection to the unit first. It then repeats
        /// the same per-type choice and kill counting as OnKilled.
        /// </summary>
        public override void OnExplosionKilled(Unit.ProcessHitCollection phc)
        {
            base.OnExplosionKilled(phc);
            // The unit is notified before the children are cancelled.
            _mind.unit.NotifyExplosion(phc);
            
            CancelChildren();
            // The mapping matches OnKilled, with Drone checked before Fighter. Each type matches
            // exactly one branch, so the order changes nothing.
            if (_mind.unit.prop.type == global::UnitProp.Type.TankTest)
            {
                Executor executor = new TankBombExcutor(_mind);
                executor.AddToMind();
            }
            else if (_mind.unit.prop.type == UnitProp.Type.EnemyCarrier)
            {
                Executor executor = new CarrierBombExecutor(_mind);
                executor.AddToMind();
                SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentEnemyCarrierKill += 1;
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Jeep)
            {
                Executor executor = new JeepBombExecutor(_mind);
                executor.AddToMind();
                SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentJeepKill += 1;
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Panzer)
            {
                Executor executor = new PanzerBombExecutor(_mind);
                executor.AddToMind();
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Helicopter)
            {
                SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentHelicopterKill += 1;
                
                Executor executor = new AirCraftFallExecutor(_mind);
                executor.AddToMind();
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Drone)
            {
                Executor executor = new DroneBombExecutor(_mind);
                executor.AddToMind();
            }
            else if (_mind.unit.prop.type == UnitProp.Type.Fighter)
            {
                Executor executor = new AirCraftFallExecutor(_mind);
                executor.AddToMind();
            }
        }
    }
}
