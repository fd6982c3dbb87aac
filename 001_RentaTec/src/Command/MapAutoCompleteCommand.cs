/*
 * Passes the user's input to HttpManager.UploadPlaces with fixed remaining arguments and keeps the
 * reply as Result, which the Invoker delivers tagged MapAutoComplete.
 */
using System;
using RentaTec.Utils;


namespace RentaTec.Command
{
    public class MapAutoCompleteCommand : Command
    {
		private readonly string _input;

		public MapAutoCompleteCommand(string input)
		{
			_input = input;
		}

		public override bool CanExecute()
		{
			throw new NotImplementedException();
		}

		public override void Execute()
		{
			using (var httpManager = new HttpManager())
			{
				Result = httpManager.UploadPlaces(_input, "false", "", "", "");
			}
		}
    }
}
