/*
 * Runs a unit's behaviour as an ordered stack of executors and moves the unit over navigation
 * nodes with a NavMeshAgent. UnitMind.Init installs the first executor: a script sequence if it
 * has tasks, otherwise one chosen by mind type. Tick and each event method then reach every
 * executor from bottom to top. CancelChildrenExecutors trims the entries above a parent, and
 * FinishExecutor removes one entry and reports to the entry below it. UnitNavi reserves a target
 * node, walks a node list one step per arrival from Update and crosses off-mesh links by moving
 * the transform itself. When the last node is reached, it tells the unit's mind that the path is
 * complete.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitSpace;
using System;
//----------------------------------------------------------------------------------------
public class UnitMind
{
	/// <summary>
	/// Owning unit; it is null until Init runs.
	/// </summary>
	private Unit _unit = null;
    /// <summary>
    /// Returns the live list itself, so a caller that modifies it changes the stack directly; index
    /// 0 is the root executor and the last entry is the newest.
    /// </summary>
    public List<Executor> stack { get { return _executorStack; } }
    public Unit unit { get { return _unit; } }
    /// <summary>
    /// Init stores this from its type argument even when a script sequence decides the executor.
    /// </summary>
    public UnitMindType MindType;

    private List<Executor> _executorStack = new List<Executor>();

    //--------------------------------------------------------------------------
    public void AddExecutor( Executor executor )
    {
        // Pushes on top with no duplicate check; the new entry becomes the child of the previous
        // top for FinishExecutor and CancelChildrenExecutors.
        _executorStack.Add(executor);
    }
    //--------------------------------------------------------------------------
    public void CancelAllExcutors()
    {
        // Drops every executor at once without calling OnCancel on any of them, unlike
        // CancelChildrenExecutors.
        _executorStack.Clear();
    }
    //--------------------------------------------------------------------------
    public void CancelChildrenExecutors( Executor parent )
    {
        // Example: with stack [A, B, C, D] and parent B at index 1, C and then D get OnCancel,
        // removeCount = 4 - 1 - 1 = 2, and RemoveRange(2, 2) leaves [A, B]. An unknown parent does
        // nothing, and a parent on top gives removeCount 0.
        int parentIndex = FindExecutorIndex( parent );
        if( parentIndex < 0 ) return;
        
        // Count is re-read on each pass, so executors pushed from inside an OnCancel are cancelled
        // too; the removal below is computed after the loop and removes them as well.
        for( int index = parentIndex + 1; index < _executorStack.Count; index++)
        {
            Executor executor = _executorStack[index];
            executor.OnCancel();
        }

        int removeCount = _executorStack.Count - parentIndex - 1;
        if( removeCount > 0 )
        {
            _executorStack.RemoveRange( parentIndex + 1, removeCount );
        }
          
    }
    //--------------------------------------------------------------------------
    private int FindExecutorIndex( Executor executor )
    {
        // Linear scan from the bottom that returns the first position where == matches, or -1 when
        // there is none.
        int foundIndex = -1;
        for( int index = 0; index < _executorStack.Count; index++)
        {
            if( _executorStack[index] == executor )
            {
                foundIndex = index;
                break;
            }

        }
        return foundIndex;
    }
    //--------------------------------------------------------------------------
    public void FinishExecutor( Executor executor, ExecutorResult result )
    {
        // Index 0 is treated like absent: the root has no entry below it, so finishing it leaves
        // the stack unchanged and sends no callback.
        int ind = FindExecutorIndex( executor );
        if( ind <= 0 ) return;

        // The parent is the entry directly below. Example: finishing C in [A, B, C] removes C and
        // calls B.OnChildFinished(result); finishing B instead leaves [A, C], and A is told.
        int parentIndex = ind - 1;
        Executor parentExec = null;
        if( parentIndex >= 0 )
        {
         parentExec = _executorStack[parentIndex];   
        }


        // Only this executor is removed; entries above it stay and shift down one place.
        _executorStack.Remove( executor );
        if( null != parentExec )
        {
            parentExec.OnChildFinished(result );
        }

    }
    //----------------------------------------
    public Executor GetExecutorWithName(string name)
    {
        // Returns the lowest executor whose GetName() equals name by string comparison, or null.
        for(int i = 0; i < _executorStack.Count; ++i)
        {
            if( _executorStack[i].GetName() == name )
            {
                return _executorStack[i];
            }
        }
        return null;
    }
    //--------------------------------------------------------------------------
    public T GetExecutorWithType<T>() where T : Executor
    {
        // List.Find scans from index 0 and returns null when nothing matches; 'is T' also matches
        // subclasses of T, so the lowest compatible executor wins.
        Executor exec = _executorStack.Find(ex => ex is T);
        return exec as T;

    }
    //--------------------------------------------------------------------------
    public bool HasExecutorOfType<T>() where T : Executor
    {
        return null != GetExecutorWithType<T>();
    }
    //--------------------------------------------------------------------------
    public bool HasExecutorWithName(string name)
    {
        return null != GetExecutorWithName(name);
    }

    //--------------------------------------------------------------------------
	public void Init( Unit host, UnitMindType type , ScriptSequence sequence )
	{
		_unit = host;
        MindType = type;

        // A sequence with at least one task takes priority: only the script executor is set up and
        // the mind type is not consulted.
        if (sequence != null && sequence.TaskCount > 0)
        {
            // The executor is built with this mind and AddToMind is called on it, rather than Init
            // pushing it through AddExecutor.
            Executor scriptLogicExec = new ScriptLogicExecutor(this, sequence);
            scriptLogicExec.AddToMind();
            return;
        }

		// All listed combat types share WarriorLogicExecutor; Heli and any type not listed get no
		// executor, so the stack stays empty until AddExecutor is called.
		switch( type )
		{
		    case UnitMindType.Grunt:
            case UnitMindType.Sergeant:
            case UnitMindType.SergeantSniper:
            case UnitMindType.Commando:
            case UnitMindType.Special:
            case UnitMindType.Boss:
            case UnitMindType.BonusTarget:
            {
                Executor wariorLogicExec = new WarriorLogicExecutor(this);
                wariorLogicExec.AddToMind();
            }
		    break;

            case UnitMindType.Vehicle:
            {
                Executor vehicleLogicExec = new VehicleLogicExcutor(this);
                vehicleLogicExec.AddToMind();
            }
            break;
            case UnitMindType.Heli:
                break;
		}


	}
    //--------------------------------------------------------------------------
    //-- Events
    //--------------------------------------------------------------------------
    public void OnAnimationComplete(bool isReverse, EAnimation animName)
    {
        // Each event method broadcasts the same way: every executor gets the call, from bottom to
        // top, not only the top one. Count is re-read on each pass, so an executor pushed by a
        // handler also receives the event in the same loop.
        for (int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnAnimationComplete(isReverse, animName);
        }
    }
    //----------------------------------------
    public void OnFreeze()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnFreeze();
        }
    }
    //----------------------------------------
    public void OnTakenAsHostage( string msg )
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnTakenAsHostage(msg);
        }

    }
    //----------------------------------------
    public void OnHostageRelease()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnHostageRelease();
        }

    }
    //----------------------------------------

    public void OnDeath( HitParams hitParams )
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnDeath(hitParams);
        }
    }

    //----------------------------------------
    public void OnExplosionKilled(Unit.ProcessHitCollection phc)
    {
        for (int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnExplosionKilled(phc);
        }
    }

    //----------------------------------------
    public void OnSurrender()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnSurrender();
        }
    }

    public void OnKilled( Unit.ProcessHitParams prms )
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnKilled(prms);
        }
    }
    //----------------------------------------
     public void OnDestinationSelected( NavigationNode dst)
     {
         if( null != dst && _unit.unitNav != null )
         {
         }


         // Every executor gets the destination, null included.
         for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
         {
             _executorStack[execIndex].OnDestinationSelected(dst);
         }   
     }



    //----------------------------------------
    public void OnHitMissed()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnHitMissed();
        }
    }

    //----------------------------------------
    public void OnTriped()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnTriped();
        }
    }

    //----------------------------------------

	public void OnNeedToChangeFront(int front)
	{
        for (int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnNeedToChangeFront(front);
        }
	}
    public void OnPathComplete()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnPathComplete();
        }
    }
    //----------------------------------------
    public void OnPlayerMovementCompleted()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnPlayerMovementCompleted();
        }
    }
    //----------------------------------------
    public void OnReceiveDamage( HitParams hitParams )
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnReceiveDamage(hitParams);
        }
    }
    //----------------------------------------
    public void OnRotateToPlayerCompleted()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnRotateToPlayerCompleted();
        }
    }
    //----------------------------------------
    public void OnRotationComplete()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnRotationComplete();
        }
    }
    //----------------------------------------
    public void OnSeePlayer()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnSeePlayer();
        }
    }
    //----------------------------------------
    public void OnSeeUnit( Unit unit )
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnSeeUnit(unit);
        }
    }
    //----------------------------------------
    public void OnSelectedAsTarget()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnSelectedAsTarget();
        }
    }
    //----------------------------------------
    public void OnShotAllowed()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnShotAllowed();
        }
    }
    //----------------------------------------
    public void OnShotForbidden()
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnShotForbidden();
        }
    }
    //----------------------------------------
    public void OnStunned( int sourceGUID)
    {
        for( int execIndex = 0; execIndex < _executorStack.Count; ++execIndex)
        {
            _executorStack[execIndex].OnStunned( sourceGUID );
        }
    }

    //----------------------------------------
    public void Tick( float deltaTimeSec )
    {
        // Ticks every executor each call in bottom-to-top order, so a parent runs before its
        // children; the same re-read of Count applies.
        for( int ind = 0; ind < _executorStack.Count; ++ind)
        {
            _executorStack[ind].Tick(deltaTimeSec);
        }
    }

    //----------------------------------------
    public void DrawGizmos()
    {
    }

    //----------------------------------------


}
//------------------------------------------------------------------------
namespace UnitSpace
{
    /// <summary>
    /// Moves one unit toward NavigationNode targets, registering itself as occupant of the target
    /// node. It steps through a node list on each arrival and crosses off-mesh links by hand in
    /// CheckLink.
    /// </summary>
    [SerializeField]
    public class UnitNavi : Occupant 
    {

        //--------------------------------------------------

        public enum State
        {
            /// <summary>
            /// The constructor sets Spawn and the MoveTo methods set Move. Update only advances
            /// movement in Move, and entering AtEnd runs OnMoveEnd.
            /// </summary>
            Spawn,
            Move,
            Stop,
            AtEnd,
        }

        protected Unit _unit = null;
        protected NavMeshAgent _nav = null;
        protected NavigationNode _currentNode = null;
        protected State _state = State.Stop;
        protected NavigationNode _targetNode = null;
        protected NavigationNode _spawnNode = null;

        protected float _speed = 0;

        /// <summary>
        /// Static, so all UnitNavi instances share one path object; MoveTo(Vector3) overwrites it
        /// on each call, and navPath exposes its latest contents.
        /// </summary>
        static NavMeshPath _navPath = new NavMeshPath();
        protected UnitMoveType _moveType;


        protected NavigationNode _startNode;
        /// <summary>
        /// Node the agent is heading to, taken from _path[_desPointID].
        /// </summary>
        protected NavigationNode _nextNode;
        /// <summary>
        /// Node list walked by UpdateMove; MoveTo(Vector3) sets it to null, which makes arrival end
        /// the move directly.
        /// </summary>
        protected List<NavigationNode> _path;
        /// <summary>
        /// Index in _path of the node being approached. It starts at 0 and TryMovement advances it
        /// before the first move, so _path[0] is a destination only when the list has one entry.
        /// </summary>
        protected int _desPointID;
        public bool isOnLink = false;
        public bool isOnRope = false;
        /// <summary>
        /// startLink is the link end nearer the unit when the link was reached and endLink the far
        /// end, so links can be crossed in either direction.
        /// </summary>
        private Vector3 startLink;
        private Vector3 endLink;
        /// <summary>
        /// Crossing progress from 0 to 1, advanced each frame in CheckLink.
        /// </summary>
        private float startLinkTime = 0;
        /// <summary>
        /// Time a rope slide takes, in seconds.
        /// </summary>
        private float LinkTimes=0;

        private LinkType linkType = LinkType.Jump;


        public enum LinkType
        {
            Jump,
            Rope,
        }

        public UnitNavi()
        {
        }

        public UnitNavi( Unit unit , NavigationNode spawnNode)
        {
            _unit = unit;
    
            _spawnNode = spawnNode;
            _currentNode = spawnNode;
            _targetNode = spawnNode;
            // Reuses an agent already on the unit's object; otherwise it adds one.
            _nav = unit.gameObject.GetComponent<NavMeshAgent>();
            if (null == _nav)
            {
                _nav = unit.gameObject.AddComponent<NavMeshAgent>();
            }

            _state = State.Spawn;

            // _speed starts at run speed, but _nav.speed is only written by Speed, SetMoveType or
            // SetMovementSpeed in this class.
            _speed = unit.prop.runSpeed;
            // A near-zero radius and maximum acceleration make the agent reach full speed at once
            // and barely push against others; isMoving and UpdateMove compare against the 0.01
            // stoppingDistance.
            _nav.radius = float.Epsilon;
            _nav.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
            _nav.acceleration = float.MaxValue;
            _nav.baseOffset = 0f;
            _nav.enabled = true;
            _nav.angularSpeed = _unit.prop.anglurSpeed;
            _nav.stoppingDistance = 0.01f;


        }
        public Unit unit	{ get { return _unit; } }

        public static NavMeshPath navPath { get { return _navPath; } }
        public NavMeshAgent navMeshAgent {
            get {
                return _nav; 
            }
        }

        public NavigationNode currentNode
        {
            get{ return _currentNode; }
            set { _currentNode = value; }
        }
         
        public NavigationNode targetNode 
        {
            get{return _targetNode;} 
            set  
            {
                _targetNode = value;
 
            } 
        }

        public UnitMoveType moveType { get { return _moveType; } }
        
        public bool isMoving { 
            get { 
                if( null == _nav )
                {
                    return false; 
                }
                // Moving means an enabled agent with more than stoppingDistance left; for example,
                // 0.005 remaining against 0.01 reads as stopped.
                return _nav.enabled ? _nav.stoppingDistance < _nav.remainingDistance : false;
            } 
        }

        public float Speed 
        { 
            set 
            {
                _speed = value;
                if( null != _nav )
                {
                    _nav.speed = _speed;
                }
            } 
        }

        //-------------------------------------------
        protected void SetState( State state)
        {
            _state = state;
            switch( state )
            {
                case State.Stop:
                {
                    // Releases the reservation on a target the unit has not reached; if the unit
                    // already stands on the target, the node stays occupied. _targetNode itself is
                    // kept.
                    if( null != _targetNode && _targetNode != currentNode )
                    {
                        IOccupiedNode occupiedNode = _targetNode as IOccupiedNode;
                        if( null != occupiedNode)
                        {
                            occupiedNode.RemoveOccupant(this);
                        }
                    }

                    if( null != _nav && _nav.enabled)
                    {
                        _nav.Stop();
                    }

                }
                break;
                
                case State.AtEnd:
                {
                    // Makes the target the current node and notifies the unit's mind.
                    OnMoveEnd();
                }
                break;
            }
        }


        public void OnRemove()
        {
            // Frees the node the unit stands on and drops the agent reference; afterwards
            // CheckLink returns false at once, isMoving is false, and GetSpeedDirection gives a
            // zero vector.
            RemoveCurrentOccupation();
            _nav = null;
        }

        private void RemoveCurrentOccupation()
        {
            IOccupiedNode occupiedNode = currentNode as IOccupiedNode;
            if( null != occupiedNode )
            {
                occupiedNode.RemoveOccupant( this );
            }
        }
        //---------------------------------------
        //--   Update
        //---------------------------------------
        private bool CheckLink()
        {
            if (null == _nav) return false;
            // A new crossing starts only when the agent reports a next off-mesh link and no
            // crossing is under way.
            if (_nav.nextOffMeshLinkData.offMeshLink != null && !isOnLink)
            {
               _nav.radius = 0.05f;
               //这，算出前后端点
               if (Vector3.Distance(_unit.transform.position, _nav.nextOffMeshLinkData.startPos) < Vector3.Distance(_unit.transform.position, _nav.nextOffMeshLinkData.endPos))
               {
                   startLink= _nav.nextOffMeshLinkData.startPos;
                   endLink = _nav.nextOffMeshLinkData.endPos;

               }
               else
               {
                   startLink = _nav.nextOffMeshLinkData.endPos;
                   endLink = _nav.nextOffMeshLinkData.startPos;
               }
               // Snaps onto the near end once within 0.2 units and stops the agent, so the code
               // below moves the transform itself.
               if (Vector3.Distance(startLink, _unit.transform.position) < 0.2f)
               {
                   _unit.transform.position = startLink;
                   isOnLink = true;
                   _nav.Stop(true);
                   // Links default to a jump; a link object tagged Rope switches to the rope
                   // slide.
                   linkType = LinkType.Jump;
                  if(_nav.nextOffMeshLinkData.offMeshLink)
                   {
                       if (_nav.nextOffMeshLinkData.offMeshLink.gameObject.tag == "Rope")
                       {
                           linkType = LinkType.Rope;
                       }
                   }
                  if (linkType == LinkType.Jump)
                  {
                      _unit.body.CoverJump();
                      startLinkTime = 0f;
                      // Faces the unit along the link before the jump.
                      _unit.transform.forward = endLink - startLink;
                  }
                  else if (linkType == LinkType.Rope)
                  {

                      _unit.body.PlayAnimation(EAnimation.SlipDownRope);
                      _unit.transform.rotation = _nav.nextOffMeshLinkData.offMeshLink.gameObject.transform.rotation;
                      // The rope slide covers 5 units per second: a 10-unit rope gives LinkTimes
                      // 2, so startLinkTime reaches 1 after 2 seconds.
                      LinkTimes = Vector3.Distance(startLink, endLink) / 5;
                      startLinkTime = 0f;
                      isOnRope = true;
                      // Shifts both ends 0.8 local units back along the unit's facing, which is
                      // copied from the link object; height is removed so only the horizontal
                      // placement changes.
                      Vector3 offset = _unit.transform.TransformPoint( 0f,0f,-0.8f) - _unit.transform.position;
                      offset.y = 0f;
                      startLink += offset;
                      endLink += offset;
                   _nav.radius = 1f;
                  }
               }


            }
            // While crossing, this returns true every frame so Update skips UpdateMove; if the
            // agent is disabled mid-crossing, nothing advances and normal updating resumes.
            if (isOnLink && _nav.enabled)
            {
                if(linkType == LinkType.Jump) 
                {
                    // A jump reaches 1 after 1.2 seconds. The first 0.2 (0.24 s) holds the unit at
                    // the start; then it lerps with t = startLinkTime - 0.2, which is 0.8 when the
                    // jump completes, so the transform covers 80% of the link before
                    // CompleteOffMeshLink.
                    startLinkTime += Time.deltaTime/1.2f;
                    if (startLinkTime > 0.2f)
                    {
                        Vector3 p = Vector3.Lerp(startLink, endLink, (startLinkTime - 0.2f));
                        _unit.transform.position = p;
                    }
                    if (startLinkTime >= 1f)
                    {
                        // Hands control back to the agent and restores the tiny radius.
                        _nav.CompleteOffMeshLink();
                        _nav.Resume();
                        isOnLink = false;
                        _unit.body.Run();
                        _nav.radius = float.Epsilon;
                    }
                }
                else if(linkType == LinkType.Rope)
                {
                    // Rope progress is linear in time with no start delay; the unit is put exactly
                    // on endLink before the link is completed.
                    startLinkTime += Time.deltaTime / LinkTimes;
                    Vector3 p = Vector3.Lerp(startLink, endLink, startLinkTime );
                    _unit.transform.position = p;
                    if (startLinkTime >= 1f)
                    {
                        isOnLink = false;
                        isOnRope = false;
                        _unit.body.Run();
                        _nav.radius = float.Epsilon;
                        _unit.transform.position = endLink;
                        _nav.CompleteOffMeshLink();
                        _nav.Resume();
                    }
                }
                return true;
            }
            return false;

        }
        public void Update() 
		{
            // A link crossing takes precedence over path following.
            if (CheckLink())
            {
                return;
            }

            // Spawn, Stop and AtEnd skip movement, so arrival is no longer checked once the end is
            // reached.
            if( _state != State.Move )
            {
                return;
            }
            UpdateMove();
		}
        //---------------------------------------
        //--   Move
        //---------------------------------------
         
        public virtual bool MoveTo( Vector3 pos, UnitMoveType type )
        {
            // Only reachability is checked through the shared path; on failure nothing changes,
            // speed included.
            if( !_nav.CalculatePath( pos, _navPath ))
            {
                return false;
            }
            // This overload updates the speed but not _moveType.
            SetMovementSpeed(type);


            // Frees the old target but reserves none, since a raw position has no node; the old
            // node path is dropped too.
            IOccupiedNode occupiedNode = _targetNode as IOccupiedNode;
            if( null != occupiedNode )
            {
                occupiedNode.RemoveOccupant(this);
            }
            _targetNode = null;
            _path = null;

            // With _path null, arrival goes straight to AtEnd, where OnMoveEnd copies the null
            // _targetNode into currentNode.
            _nav.destination = pos;
            SetState(State.Move);

            return true;
        }

        //============================================================
        public bool MoveTo( NavigationNode node, UnitMoveType type)
        {
            // A null target is rejected before any state changes.
            if( node == null ) return false;
            _moveType = type;
            
            SetMovementSpeed( _moveType );
            // The start is whatever node the unit was last recorded on; it may be null after a
            // position move.
            _startNode = _currentNode;


            IOccupiedNode occupiedNode = _targetNode as IOccupiedNode;
            if( null != occupiedNode )
            {
                occupiedNode.RemoveOccupant(this);  
            }

            _targetNode = node;


            // Reserves the new target as soon as the move starts, before the unit gets there.
            occupiedNode = _targetNode as IOccupiedNode;
            if( null != occupiedNode )
            {
                occupiedNode.AddOccupant(this);  
            }

            // Two-entry path [start, target]: TryMovement turns _desPointID 0 into 1, so the agent
            // heads straight to the target, and on arrival 1 == Count - 1 ends the move.
            _path = new List<NavigationNode>();
            _path.Add(_startNode);
            _path.Add(_targetNode);
            _desPointID = 0;
            SetState( State.Move);
            TryMovement();
            return true;
        }
         //============================================================
        public bool MovePathTo( NavigationNode node, UnitMoveType type)
        {
            if( node == null ) return false;
            _moveType = type;
            
            SetMovementSpeed( _moveType );
            _startNode = _currentNode;

            // Same reservation swap as MoveTo(NavigationNode), with both nodes logged to the
            // console.
            IOccupiedNode occupiedNode = _targetNode as IOccupiedNode;
            UnityEngine.Debug.Log("old occupiedNode = " + occupiedNode );
            if( null != occupiedNode )
            {
                occupiedNode.RemoveOccupant(this);  
            }

            _targetNode = node;


            occupiedNode = _targetNode as IOccupiedNode;
            UnityEngine.Debug.Log("new occupiedNode = " + occupiedNode);

            if( null != occupiedNode )
            {
                occupiedNode.AddOccupant(this);  
            }


            // If no path comes back, the method returns false with the new target already set and
            // reserved, while the state and agent destination stay as they were.
            _path = _startNode.GetPath( _targetNode );
            if( _path == null || _path.Count == 0 )
            {
                UnityEngine.Debug.Log("cannot find path " + _startNode + " to " + _targetNode + "zone = " + _targetNode.zone);

                return false;
            }
            // Example: path [A, B, C] heads to B first; on reaching B, currentNode becomes B and C
            // is next; reaching C (index 2 == Count - 1) enters AtEnd.
            _desPointID = 0;
            SetState( State.Move);
            TryMovement();
            return true;
        }

        //------------------------------------
        public void Stop()
        {
            // Releases an unreached target and stops the agent, as done in SetState.
            SetState( State.Stop );
        }
        //============================================================
        protected virtual void TryMovement()
        {
            // Advances the index first, then aims the agent at that node.
            GetNextPathPoint();

            _nextNode = _path[_desPointID];
            MoveToNextPoint();
        }
        //============================================================
        protected void GetNextPathPoint()
        {
            // Clamped to the last index: a one-entry path gives 1, which is clamped to 0, so the
            // single node is the destination.
            _desPointID ++;
            if( _desPointID >= _path.Count )
            {
                _desPointID = _path.Count - 1;
            }

        }
        //============================================================
        protected void MoveToNextPoint()
        {
            _nav.SetDestination( _nextNode.Position );
        }

        

        //------------------------------------
        public void SetMoveType(UnitMoveType type)
        {
            // Unlike SetMovementSpeed, this also records the move type.
            _moveType = type;
            _speed = DefineMoveSpeed( type );
            if(_nav != null)
                _nav.speed = _speed; 
        }
        //------------------------------------
        public void SetMovementSpeed(UnitMoveType type)
        {
            _speed = DefineMoveSpeed( type );
            if( null != _nav )
            {
                _nav.speed = _speed;
            }
        }
        //------------------------------------                
        private float DefineMoveSpeed(UnitMoveType moveType)
        {
            // Example with runSpeed 5: Run and Rotate give 5, while ChangeWeaponRun and BackRun
            // give 4; any type not listed gives 1.
            switch( moveType )
            {
                case UnitMoveType.Rotate:
                    return _unit.prop.runSpeed; 
                case UnitMoveType.Walk:
                    return _unit.prop.walkSpeed; 
                case UnitMoveType.Run:
                    return _unit.prop.runSpeed;
                case UnitMoveType.Wounded:
                    return _unit.prop.woundedSpeed;
                case UnitMoveType.ChangeWeaponRun:
                    return _unit.prop.runSpeed *0.8f;
                case UnitMoveType.BackRun:
                    return _unit.prop.runSpeed * 0.8f;


            }
            return 1;
        }

        public Vector3    GetSpeedDirection()
        {
            // Gives a unit vector toward the agent's steering target; Vector3.Normalize returns
            // zero when the two points nearly coincide, and a missing agent also gives zero.
            if( null == _nav )
            {
                return  new Vector3( 0f, 0f, 0f );
            }
            return Vector3.Normalize(_nav.steeringTarget - _unit.transform.position);
        }
        //------------------------------------                

        protected virtual void UpdateMove() 
		{
            // Arrival is not checked while the agent is still computing its path.
            if (_nav.pathPending) return;
            // On arrival, an intermediate node becomes currentNode and the next one is targeted;
            // the last index ends the move, and a null _path ends it at once.
            if (_nav.remainingDistance <= _nav.stoppingDistance)
			{
                if (_path != null)
                {
                    if (_desPointID < _path.Count - 1)
                    {
                        _currentNode = _path[_desPointID];

                        TryMovement();
                    }
                    else if (_desPointID == _path.Count - 1)
                    {
                        SetState(State.AtEnd);
                    }
                }
                else
                {
                    SetState(State.AtEnd);
                }
			}
		}

        //------------------------------------                
        private void OnMoveEnd()
        {
            // Sets currentNode to the target even when that is null after MoveTo(Vector3), then
            // notifies the unit's mind.
            _currentNode = _targetNode;
			_unit.mind.OnPathComplete();
        }
    }   //class UnitNavi

 }   //namespace UnitSpace
