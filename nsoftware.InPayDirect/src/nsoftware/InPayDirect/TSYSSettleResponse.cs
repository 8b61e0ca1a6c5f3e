namespace nsoftware.InPayDirect {
	using System;
	using System.ComponentModel;

	using PaymentGateway;
	
	/// <summary>
	///   This object contains the settle response information.
	/// </summary>
	/// <remarks>
	///   <para>This object contains the settle response information: the batch number, the number of records, a Net Deposit amount, a Transmission Date, a TSYS Code and response text.</para>
	/// </remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TSYSSettleResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// Engine settle response; all properties are read-only views of it and throw
		/// NullReferenceException after Dispose.
		/// </summary>
		private PaymentGateway.ISettleResponseNative obj = null;

		#region Constructors
		public TSYSSettleResponse() {
			obj = new PaymentGateway.ISettleResponseNative();
		}
		
		/// <summary>
		/// Takes the engine object as is; the wrapper and its creator share it.
		/// </summary>
		internal TSYSSettleResponse(PaymentGateway.ISettleResponseNative obj) {
			this.obj = obj;
		}

		internal PaymentGateway.ISettleResponseNative Unwrap() {
			return this.obj;
		}
		#endregion
		#region Properties
		/// <summary>
		///   TSYS code (failure, success, etc.) returned upon transaction settlement.
		/// </summary>
		[DefaultValue("")]                
		public string Code {
			get {
				try {
					return obj.GetCode();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   Net Deposit amount.
		/// </summary>
		[DefaultValue("")]                
		public string NetDeposit {
			// Returned as the engine's string rather than a number, so callers parse it
			// themselves; empty is the default.
			get {
				try {
					return obj.GetNetDeposit();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   Returns the batch number for the settled batch.
		/// </summary>
		[DefaultValue(0)]                
		public int Number {
			// Batch number of the settled batch; 0 is the default before a response is loaded.
			get {
				try {
					return obj.GetNumber();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   Total number of transactions reported in response.
		/// </summary>
		[DefaultValue(0)]                
		public int RecordCount {
			get {
				try {
					return obj.GetRecordCount();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   Free-form, human readable text returned from TSYS upon settle.
		/// </summary>
		[DefaultValue("")]                
		public string Text {
			get {
				try {
					return obj.GetText();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>
		///   Date of when the batch was settled.
		/// </summary>
		[DefaultValue("")]                
		public string TransmissionDate {
			// Returned as text in the engine's format, not as a DateTime; empty by default.
			get {
				try {
					return obj.GetTransmissionDate();
				} catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		

		#endregion


        #region Methods

        /// <summary>
        /// dispose method
        /// </summary>
        public void Dispose() {
            // Disposes the engine object when it supports IDisposable, then drops it either way,
            // so a second call does nothing.
            if (obj != null && obj as System.IDisposable != null) {
                (obj as IDisposable).Dispose();
            }
            obj = null;
        }

		/// <summary>
		/// Clones the engine response so the copy survives disposal of this instance.
		/// </summary>
		public object Clone() {
			return new TSYSSettleResponse((PaymentGateway.ISettleResponseNative)obj.Clone());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			// Falls back to an empty array when the engine object lacks descriptive props.
			if (obj as PaymentGateway.IDescriptiveProps != null) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			} else return new string[0];
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			if (obj as PaymentGateway.IDescriptiveProps != null) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			} else return false;
		}    

        #endregion

        
	}
}
