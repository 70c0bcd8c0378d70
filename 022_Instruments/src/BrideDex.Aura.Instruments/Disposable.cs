/*
 * Implements the dispose pattern for subclasses. Dispose and the finalizer both call one private
 * method. That method frees managed resources only on an explicit Dispose, always frees unmanaged
 * ones, and does nothing after its first run.
 */
using System;

namespace BrideDex.Aura.Instruments
{
    /// <summary>
    /// Base of the classes that hold resources to release.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        private bool disposed;

        ~Disposable()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Once resources are freed, the finalizer has no work left.
            GC.SuppressFinalize(this);
        }

        protected virtual void DisposeManagedResources()
        {
        }

        protected virtual void DisposeUnmanagedResources()
        {
        }

        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                DisposeManagedResources();
            }
            DisposeUnmanagedResources();
            disposed = true;
        }
    }
}
