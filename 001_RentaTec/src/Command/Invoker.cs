/*
 * Runs queued commands one at a time on a BackgroundWorker and reports each one through
 * CommandFinished. Put and PutFront add to _commandList and call StartNextMethod, which hands the
 * head to the worker when it is idle. The head stays queued while it runs. On completion the
 * handler classifies the head by its runtime type and turns error-like or empty results into
 * Error. MethodFinished then pops the head and starts the next command before the event is raised.
 * Progress that a command reports through its Worker reaches ProgressChanged subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Android.Util;
using RentaTec.DataAccessLayer;
using RentaTec.Utils;
using File = System.IO.File;

namespace RentaTec.Command
{
    public sealed class Invoker
    {
        public delegate void CommandFinishedEventHandler(object sender, InvokerEventArgs args);

        /// <summary>
        /// Tags each finished command for CommandFinished handlers; Error replaces the command's
        /// own kind whenever its result indicates a failure.
        /// </summary>
        public enum CommandTypes
        {
            Start = 0,
            SignIn = 1,
            SignUp = 2,
            Decryption = 3,
            DecryptText = 4,
            DownloadInfo = 5,
            DownloadFile = 6,
            MultiplyInsert = 7,
            Reload = 8,
            Mail = 9,
            Send = 10,
            Delete = 11,
            EncryptText = 12,
            Download = 13,
            Upload = 14,
            Log = 15,
            SecureLog = 16,
            Error = 17,
            Insert = 18,
            Update = 19,
            UpdateReadMessage = 20,
            Refresh = 21,
            Expire = 22,
            ClearTable = 23,
            DecryptFile = 24,
            Buy = 25,
            DeleteContactCommand = 26,
            MapAutoComplete = 27,
            Auto = 28,
            CheckIfSignedIn = 29
        }

        /// <summary>
        /// Queue of pending commands; index 0 is the one running or about to run, and it stays in
        /// the list until MethodFinished removes it.
        /// </summary>
        private readonly IList<ICommand> _commandList;
        /// <summary>
        /// Counts calls to Error across all commands; it is reset to zero only when it reaches 5.
        /// </summary>
        private int _count;

        private readonly BackgroundWorker _worker;

        public Invoker()
        {
            // WorkerReportsProgress must be true, otherwise the commands' ReportProgress calls
            // throw InvalidOperationException.
            _worker = new BackgroundWorker
                {
                    WorkerReportsProgress = true
                };

            _commandList = new List<ICommand>();

			// Runs off the calling thread. It gives the command the worker so it can report
			// progress, then passes the command's Result out as the completion result. A
			// non-command argument yields a null result.
			_worker.DoWork += (sender, args) =>
               {
                   var command = args.Argument as ICommand;
                   if (command == null)
                       return;

                   command.Worker = _worker;
                   command.Execute();
                   args.Result = command.Result;
               };


			// Runs after DoWork ends; the finished command is still at the head, which is why Peek
			// identifies it.
			_worker.RunWorkerCompleted += (sender, args) =>
                   {
					   InvokerEventArgs arg = new InvokerEventArgs();
                       try
                       {
                           // If Execute threw, reading args.Result rethrows that exception wrapped
                           // in TargetInvocationException, which sends control to the first catch.
                           arg.Result = args.Result as string;

                           // Matches the head's runtime type; a command that matches none of these
                           // tests, such as MultipleDeleteCommand, keeps the default value Start.
                           if (Peek() is StartCommand)
                               arg.CommandType = CommandTypes.Start;
                           else if (Peek() is SignInCommand)
                               arg.CommandType = CommandTypes.SignIn;
                           else if (Peek() is SignUpCommand)
                               arg.CommandType = CommandTypes.SignUp;
                           else if (Peek() is DecryptionCommand)
                               arg.CommandType = CommandTypes.Decryption;
                           else if (Peek() is DecryptTextCommand)
                               arg.CommandType = CommandTypes.DecryptText;
                           else if (Peek() is MailCommand)
                               arg.CommandType = CommandTypes.Mail;
                           else if (Peek() is ReloadCommand)
                               arg.CommandType = CommandTypes.Reload;
                           else if (Peek() is SendCommand)
                               arg.CommandType = CommandTypes.Send;
                           else if (Peek() is DeleteCommand)
                               arg.CommandType = CommandTypes.Delete;
                           else if (Peek() is EncryptTextCommand)
                               arg.CommandType = CommandTypes.EncryptText;
                           else if (Peek() is DownloadCommand)
                               arg.CommandType = CommandTypes.Download;
                           else if (Peek() is DownloadInfoFile)
                               arg.CommandType = CommandTypes.DownloadInfo;
                           else if (Peek() is DownloadFile)
                               arg.CommandType = CommandTypes.DownloadFile;
                           else if (Peek() is UploadFileCommand)
                               arg.CommandType = CommandTypes.Upload;
                           else if (Peek() is LogCommand)
                               arg.CommandType = CommandTypes.Log;
                           else if (Peek() is SecureLogCommand)
                               arg.CommandType = CommandTypes.SecureLog;
                           else if (Peek() is InsertCommand)
                               arg.CommandType = CommandTypes.Insert;
                           else if (Peek() is MultipleInsertCommand)
                               arg.CommandType = CommandTypes.MultiplyInsert;
                           else if (Peek() is UpdateCommand)
                               arg.CommandType = CommandTypes.Update;
                           else if (Peek() is UpdateReadMessage)
                               arg.CommandType = CommandTypes.UpdateReadMessage;
                           else if (Peek() is RefreshCommand)
                               arg.CommandType = CommandTypes.Refresh;
                           else if (Peek() is ClearTableCommand)
                               arg.CommandType = CommandTypes.ClearTable;
                           else if (Peek() is ExpiredCommand)
                               arg.CommandType = CommandTypes.Expire;
                           else if (Peek() is DecryptFileCommand)
                               arg.CommandType = CommandTypes.DecryptFile;
                           else if (Peek() is BuyCommand)
                               arg.CommandType = CommandTypes.Buy;
						   else if (Peek() is MapAutoCompleteCommand)
							   arg.CommandType = CommandTypes.MapAutoComplete;
						   else if (Peek() is DeleteContactCommand)
							   arg.CommandType = CommandTypes.DeleteContactCommand;
                           else if (Peek() is AutoCommand)
                               arg.CommandType = CommandTypes.Auto;
                           else if (Peek() is CheckIfSignedInCommand)
                               arg.CommandType = CommandTypes.CheckIfSignedIn;


                           // The check is case-sensitive and applies to every command, so a result
                           // containing lowercase "error" anywhere overrides the type set above.
                           if (!string.IsNullOrEmpty(arg.Result))
                               if (arg.Result.Contains("error"))
                                   arg.CommandType = CommandTypes.Error;
                       }
                       catch (TargetInvocationException ex)
                       {

                           // A WebException is reported as "No connection."; any other failure
                           // becomes an Error with an empty result.
                           if (ex.InnerException is WebException)
						   {
							    arg.Result = "No connection.";
                                arg.CommandType = CommandTypes.Error;
						   }
                           else
                           {
                               arg.CommandType = CommandTypes.Error;
                               arg.Result = string.Empty;
                           }

                           LogError(args.Error);
                       }
                       catch (Exception)
                       {
                           arg.CommandType = CommandTypes.Error;
                           arg.Result = args.Error.Message;
                           LogError(args.Error);
                       }

                       finally
                       {
						   // Runs on every path. For the network commands in this list, a null or
						   // empty result is treated as a lost connection; other commands keep
						   // their empty result and their own type.
						   if (string.IsNullOrEmpty(arg.Result))
						   {
							   if ((Peek() is ReloadCommand || Peek() is MailCommand
					                || Peek() is SendCommand || Peek() is SignInCommand
									|| Peek() is StartCommand || Peek() is UploadFileCommand
					                || Peek() is DeleteCommand || Peek() is SignUpCommand
					                || Peek() is LogCommand || Peek() is SecureLogCommand
					                || Peek() is MultipleDeleteCommand))
							   {
								   arg.Result = "No connection.";
                                   arg.CommandType = CommandTypes.Error;
							   }
						   }

                           LogError(args.Error);
                           // Pops the finished command and may start the next one before handlers
                           // run, so handlers see the queue already advanced.
                           MethodFinished();
                           OnCommandFinished(arg);
                       }
                   };

            _worker.ProgressChanged += (sender, args) => { };

        }

		/// <summary>
		/// Null is the normal case after a successful run and is ignored; otherwise the stack trace
		/// and message are written at verbose level under the tag "send".
		/// </summary>
		void LogError(Exception ex)
		{
			if (ex != null)
			{
                Log.Verbose("send", ex.StackTrace);
                Log.Verbose("send", ex.Message);
			}
		}

        private bool IsEmpty
        {
            get { return _commandList.Count == 0; }
        }

        private bool IsBusy
        {
            get { return _worker.IsBusy; }
        }

        /// <summary>
        /// Compares runtime types only, so any queued instance of the same class counts, including
        /// the one running; command must not be null.
        /// </summary>
        public bool IsCommandActive(ICommand command)
        {
            return _commandList.Any(queued => queued.GetType() == command.GetType());
        }

		/// <summary>
		/// Appends to the tail; if the worker is busy, the command waits until MethodFinished
		/// starts it.
		/// </summary>
		public void Put(ICommand command)
		{
            _commandList.Add(command);
            StartNextMethod();
        }

		/// <summary>
		/// Inserts at index 0 so the command is next in line; it starts right away only when the
		/// worker is idle.
		/// </summary>
		public void PutFront(ICommand command)
		{
			_commandList.Insert(0, command);
			StartNextMethod();
		}

        /// <summary>
        /// Removes and returns the head; both Pop and Peek throw ArgumentOutOfRangeException on an
        /// empty list.
        /// </summary>
        private ICommand Pop()
        {
            ICommand command = _commandList[0];
            _commandList.RemoveAt(0);
            return command;

        }

        private ICommand Peek()
        {
            return _commandList[0];
        }

        /// <summary>
        /// The IsBusy test keeps RunWorkerAsync from being called, and throwing, while a command is
        /// still running.
        /// </summary>
        private void StartNextMethod()
        {
            if (!IsEmpty && !IsBusy)
                _worker.RunWorkerAsync(Peek());
        }

        public void MethodFinished()
        {
            Pop();
            StartNextMethod();
        }

        /// <summary>
        /// Retries the head on each of the first four calls. For example, with _count at 4, the
        /// next call reaches 5, resets the count, drops the head and moves on.
        /// </summary>
        public void Error()
        {
            _count++;
            if (_count < 5)
                StartNextMethod();
            else
            {
                _count = 0;
                Pop();
                StartNextMethod();
            }
        }

        public event CommandFinishedEventHandler CommandFinished;

        /// <summary>
        /// Forwards subscriptions to the worker, so subscribers receive the percentages that
        /// commands pass to Worker.ReportProgress.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged
        {
            add { _worker.ProgressChanged += value; }
            remove { _worker.ProgressChanged -= value; }
        }

        private void OnCommandFinished(InvokerEventArgs args)
        {
            // Copying to a local first keeps a concurrent unsubscribe from turning the tested
            // handler into null before the call.
            CommandFinishedEventHandler handler = CommandFinished;
            if (handler != null) handler(this, args);
        }

        public class InvokerEventArgs : EventArgs
        {
            public CommandTypes CommandType { get; set; }
            public string Result { get; set; }
        }
    }
}
