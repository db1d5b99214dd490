/*
 * Supplies property-change notification for bindable objects and a command that forwards to
 * delegates supplied by the caller. Subclasses call SetProperty or RaisePropertyChanged to fire
 * PropertyChanged. RelayCommand stores its delegates at construction and calls them on each
 * CanExecute or Execute.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace OSMImporter.Base
{
	public class NotifyBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		public NotifyBase()
		{
		}
		/// <summary>
		/// Virtual so subclasses can change how notifications are raised; OnPropertyChanged does
		/// the same work but cannot be overridden.
		/// </summary>
		public virtual void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// Assigns and raises PropertyChanged on every call, even when value already equals member,
		/// so the result is true in all cases; CallerMemberName supplies the calling property's
		/// name.
		/// </summary>
		public bool SetProperty<T>(T value, ref T member, [CallerMemberName] string? propertyName = null)
		{
			member = value;

			// PropertyChangedイベント呼び出す
			OnPropertyChanged(propertyName);

			return true;
		}
	}
	public class RelayCommand : ICommand
	{
		#region Command

		private Action<object> _Execute { get; set; }
		private Predicate<object> _CanExecute { get; set; }
		public event EventHandler CanExecuteChanged;

		#endregion

		#region Construct

		/// <summary>
		/// 指定した動作時に実行するコマンドを初期化する
		/// </summary>
		/// <param name="ExecuteMethod">実行時のメソッド</param>
		/// <param name="CanExecuteMethod">実行可能かどうか判定するメソッド</param>
		public RelayCommand(Action<object> ExecuteMethod, Predicate<object> CanExecuteMethod)
		{
			_Execute = ExecuteMethod;
			_CanExecute = CanExecuteMethod;
		}

		/// <summary>
		/// 指定した動作時に実行するコマンドを初期化する
		/// </summary>
		/// <param name="_ExecuteMethod">実行時のメソッド</param>
		public RelayCommand(Action<object> _ExecuteMethod)
		{
			//各種メソッドの設定
			_Execute = _ExecuteMethod;
		}

		#endregion

		#region ICommand メンバ

		/// <summary>
		/// コマンドが実行可能かを取得
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		public bool CanExecute(object parameter)
		{
			// Commands built with the single-argument constructor have no predicate, so they count
			// as always executable.
			if (this._CanExecute == null)
			{
				return true;
			}
			return _CanExecute(parameter);
		}

		/// <summary>
		/// コマンド実行
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		public void Execute(object parameter)
		{
			_Execute(parameter);
		}

		#endregion
	}
}
