using System;
using System.Collections.Generic;

namespace Pelsara.Framework.Core.Disposables
{
    /// <summary>
    /// Several disposables released together: Dispose disposes each one added, in order, once.
    /// </summary>
    public sealed class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> disposables = new List<IDisposable>();

        public void Add(IDisposable disposable)
        {
            disposables.Add(disposable);
        }

        public void Dispose()
        {
            foreach (IDisposable disposable in disposables)
            {
                disposable.Dispose();
            }

            disposables.Clear();
        }
    }
}
