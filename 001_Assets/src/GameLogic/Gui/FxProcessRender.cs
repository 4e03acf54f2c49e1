/*
 * Base for renderers tied to an FxProcess, with a lifecycle state that starts at WaitForStart and
 * is advanced by outside code. Subclasses implement the start, update and destroy hooks. OnUpdate
 * only accumulates time and does not call them. A render counts as finished once it called Finish,
 * reached Destroyed, or was marked Removed.
 */
namespace GameLogic
{
    using System.Collections.Generic;

    public abstract class FxProcessRender
    {
        public readonly FxProcess StateFxProcess;
        public readonly List<FxProcessRender> StartAfterRender = new List<FxProcessRender>();
        public bool Removed;
        protected bool Finished;
        public StateType State;

        protected float Elapsed;

        protected float ElapsedTotal => this.Elapsed;

        protected FxProcessRender(FxProcess stateFxProcess)
        {
            this.StateFxProcess = stateFxProcess;
            this.State = StateType.WaitForStart;
        }

        public abstract void OnStartProcess();

        public abstract void OnUpdateProcess(float elapse);

        public abstract void OnDestroyProcess();

        /// <summary>
        /// Only Elapsed grows here; OnUpdateProcess must be called separately by whoever drives the
        /// render.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            this.Elapsed += elapse;
        }

        public bool IsDestroyed()
        {
            return this.State == StateType.Destroyed;
        }

        protected void Finish()
        {
            this.Finished = true;
        }

        /// <summary>
        /// NeedDestroy alone does not make IsFinished true; only Destroyed, Finish or Removed do.
        /// </summary>
        public void SetNeedDestroy()
        {
            this.State = StateType.NeedDestroy;
        }

        public bool IsFinished()
        {
            return this.Finished || this.State == StateType.Destroyed || this.Removed;
        }

        public enum StateType
        {
            WaitForStart,
            InProcess,
            NeedDestroy,
            Destroyed
        }
    }
}
