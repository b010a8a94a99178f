/*
 * Groups SequenceContext objects by the domain name in their ContextInformation, keeping one list
 * per domain in a dictionary that is locked for every access. AddSequence creates a domain's list
 * on first use. RemoveSequence deletes the list once it is empty and then raises OnDomainEmpty
 * with that domain name, after the lock is released. Query methods return counts, copied arrays or
 * copied key lists taken under the lock. CancelAllDomainsStartingWith goes through every domain
 * whose name starts with a given prefix and asks CoRoutine to cancel each of its sequences once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
  public sealed class SequenceDomains
  {
    /// <summary>
    /// Domain used by the parameterless GetSequencesCount and IsEmptyDomain overloads.
    /// </summary>
    public const string DefaultDomainName = "Default";

    /// <summary>
    /// Maps each domain name to its sequences and also serves as the lock object, including for
    /// event subscription; a key is removed as soon as its list becomes empty.
    /// </summary>
    private readonly Dictionary<string, List<SequenceContext>> _sequenceDomains;

    public delegate void EmptyDomainEventHandler(string domainName);

    private event EmptyDomainEventHandler OnDomainEmptyEvent;

    /// <summary>
    /// Subscribing and unsubscribing take the same lock as domain changes, so RemoveSequence reads
    /// a consistent handler list when it copies it.
    /// </summary>
    public event EmptyDomainEventHandler OnDomainEmpty
    {
      add
      {
        lock (_sequenceDomains)
          OnDomainEmptyEvent += value;
      }
      remove
      {
        lock (_sequenceDomains)
          OnDomainEmptyEvent -= value;
      }
    }

    internal SequenceDomains()
    {
      _sequenceDomains = new Dictionary<string, List<SequenceContext>>();
    }

    internal void AddSequence(SequenceContext context)
    {
      DbC.RequireParameterNotNull(this, context);
      LogTrace.Method.Enter(this, "AddSequence", context);

      lock (_sequenceDomains)
      {
        var seqDomainName = context.ContextInformation.SequenceDomainName;

        // The first sequence for a name creates its list; adding the same context twice stores it
        // twice, and each RemoveSequence call removes only one of them.
        if (!_sequenceDomains.ContainsKey(seqDomainName))
          _sequenceDomains.Add(seqDomainName, new List<SequenceContext>());

        _sequenceDomains[seqDomainName].Add(context);
      }
    }

    internal void RemoveSequence(SequenceContext context)
    {
      DbC.RequireParameterNotNull(this, context);
      LogTrace.Method.Enter(this, "RemoveContext", context);

      string seqDomainName;
      // Stays null unless the domain became empty; the handler is copied inside the lock and
      // invoked only after the lock is released, so handlers run without holding it.
      EmptyDomainEventHandler localOnDomainEmpty = null;

      lock (_sequenceDomains)
      {
        seqDomainName = context.ContextInformation.SequenceDomainName;
        // A context whose domain has no entry fails this requirement, but a context missing from
        // an existing domain is not reported, because List.Remove just returns false.
        DbC.Require(this, _sequenceDomains.ContainsKey(seqDomainName),
          "The specified sequence was not found in sequence domains collection.");

        var domain = _sequenceDomains[seqDomainName];

        domain.Remove(context);

        // Example: domain "Default" holds A and B; removing A leaves a count of 1 and raises no
        // event, while removing B then deletes the key and raises OnDomainEmpty("Default").
        if (domain.Count == 0)
        {
          _sequenceDomains.Remove(seqDomainName);
          localOnDomainEmpty = OnDomainEmptyEvent;
        }
        else
          seqDomainName = null;
      }

      if (localOnDomainEmpty != null)
      {
        LogTrace.Method.Call(this, "OnDomainEmpty", seqDomainName);
        localOnDomainEmpty(seqDomainName);
      }
    }

    public int GetSequencesCount(string domainName)
    {
      lock (_sequenceDomains)
      {
        List<SequenceContext> domain;
        // An unknown domain name gives 0 instead of an error.
        if (_sequenceDomains.TryGetValue(domainName, out domain))
          return domain.Count;
      }
      return 0;
    }

    /// <summary>
    /// Each entry is the sequence function's method name, then " on ", then its Target; the strings
    /// are built from a copied array, so the lock is not held while formatting.
    /// </summary>
    public string[] GetSequenceNames(string domainName)
    {
      IList<SequenceContext> sequences = GetDomainSequences(domainName);
      var result = new List<string>(sequences.Count);
      foreach (SequenceContext seq in sequences)
        result.Add(seq.ContextInformation.SequenceFunction.Method.Name
                   + " on " + seq.ContextInformation.SequenceFunction.Target);
      return result.ToArray();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetSequencesCount()
    {
      return GetSequencesCount(DefaultDomainName);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsEmptyDomain()
    {
      return IsEmptyDomain(DefaultDomainName);
    }

    public bool IsEmptyDomain(string domainName)
    {
      return GetSequencesCount(domainName) == 0;
    }

    /// <summary>
    /// Returns a copy of the list, so callers may keep it; an unknown name gives an empty array.
    /// </summary>
    public SequenceContext[] GetDomainSequences(string domainName)
    {
      lock (_sequenceDomains)
      {
        List<SequenceContext> domain;
        if (_sequenceDomains.TryGetValue(domainName, out domain))
          return domain.ToArray();
      }
      return new SequenceContext[0];
    }

    public ICollection<string> GetDomains()
    {
      // This is a snapshot of the keys, copied under the lock; later changes to domains do not
      // affect it.
      lock (_sequenceDomains)
        return new List<string>(_sequenceDomains.Keys);
    }

    /// <summary>
    /// The whole loop runs under the lock, and an empty prefix matches every domain; a failed
    /// CancelSequence call is logged as a warning, and the remaining sequences are still cancelled.
    /// </summary>
    public void CancelAllDomainsStartingWith(string domainNameStart)
    {
      lock (_sequenceDomains)
      {
        bool fCancelled;
        var attempted = new List<SequenceContext>();
        do
        {
          fCancelled = false;
          foreach (KeyValuePair<string, List<SequenceContext>> kvp in _sequenceDomains)
          {
            string name = kvp.Key;
            if (name.StartsWith(domainNameStart))
            {
              List<SequenceContext> domain = kvp.Value;
              // The attempted list is shared across all domains; Find returns null once every
              // context in a domain has been tried, and the scan then moves on to the next
              // matching domain.
              SequenceContext seq = domain.Find(s => !attempted.Contains(s));
              if (seq != null)
              {
                fCancelled = true;
                // Only the first not yet attempted sequence is cancelled per pass, then
                // enumeration restarts. Each sequence is attempted once, so the loop ends even
                // if cancelling does not remove the context.
                attempted.Add(seq);
                int id = seq.RequestIdentifier;
                try
                {
                  CoRoutine.CancelSequence(id);
                }
                catch (Exception e)
                {
                  Log.Warn(this, "Failed to cancel sequence " + id
                    + ": " + e, null);
                }
                // Leaving the foreach after each cancel starts a new enumeration on every pass, so
                // a dictionary changed during the call is never read through an old enumerator.
                break;
              }
            }
          }
         } while (fCancelled);
      }
    }
  }
}
