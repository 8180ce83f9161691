/*
 * Confirm-exit dialog that frees the cursor while open. Start pushes free cursor mode, and Confirm
 * or Cancel arriving through Listen closes the dialog. Confirm first runs the injected command
 * runner.
 */
using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Simulation
{
    public sealed class ExitPlanetDialog : MonoBehaviour, IDependencyAware, IChainListener
    {
        private CommandRunner _controller;

        private ICursorMode m_cursorMode;

        private IContainer m_container;

        /// <summary>
        /// The runner is created only after injection because it needs the container to receive its
        /// own dependencies.
        /// </summary>
        void IDependencyAware.OnDependenciesInjected()
        {
            _controller = new CommandRunner();
            container.Inject(_controller);
        }

        [Inject]
        public ICursorMode cursorMode
        {
            private get
            {
                return m_cursorMode;
            }
            set
            {
                m_cursorMode = value;
            }
        }

        [Inject]
        public IContainer container
        {
            private get
            {
                return m_container;
            }
            set
            {
                m_container = value;
            }
        }

        /// <summary>
        /// Anything that is not a ButtonType is ignored, and so are button values other than
        /// Confirm and Cancel.
        /// </summary>
        public void Listen(object target)
        {
            if (target is ButtonType)
            {
                ButtonType buttonType = (ButtonType)target;
                if (buttonType == ButtonType.Confirm)
                {
                    OnConfirm();
                }
                if (buttonType == ButtonType.Cancel)
                {
                    OnCancel();
                }
            }
        }

        private void Start()
        {
            Open();
        }

        private void OnConfirm()
        {
            _controller.Run();
            Close();
        }

        private void OnCancel()
        {
            Close();
        }

        private void Open()
        {
            cursorMode.PushFreeMode();
        }

        /// <summary>
        /// Pops the mode pushed in Open, so each Open is matched by one Close before the object is
        /// destroyed.
        /// </summary>
        private void Close()
        {
            cursorMode.PopFreeMode();
            base.gameObject.SetActive(value: false);
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
