-- Rows for the tests. Clinic: departments of facility F1 (the unitname 'main ') and F2 (another unit).
insert into m_department values('Cardio','F1',0), ('Ortho','F2',0), ('Hidden','F1',1), ('Closed','F1',2);
insert into med_pat_facilitydetails values('F1','main '), ('F2','OTHER');
insert into m_doctor(name,doctorid,deptname,onleavefrom,avail,unitflag) values
  ('A Ann','D1','Cardio','2026-12-01','No',0), ('A Bob','D2','Ortho',null,'Yes',0),
  ('A Cid','D3','Cardio',null,'No',0), ('A Dan','D4','Cardio',null,'No',1);
insert into m_doctor(name,doctorid,deptname,avail,unitflag)
  with recursive n(i) as (select 1 union all select i+1 from n where i<12) select printf('Z%02d',i),'Z'||i,case when i>1 then 'Cardio' end,'No',0 from n;
-- Hospital: 1 is activated, 2 is not, 3 has twelve records.
insert into dept values('Cardio',1), ('Neuro',1), ('Skin',2), ('Eye',3);
insert into administrator values(1,'Yes'), (2,'No'), (3,'Yes');
insert into doctor values('H1',1), ('H2',1), ('H3',1), ('H4',2);
insert into dleave values('Dr Two','H2','Neuro','2026-12-01','2026-12-02','No',1), ('Dr Three','H3','Cardio',null,null,'No',1);
insert into doctor with recursive n(i) as (select 1 union all select i+1 from n where i<12) select printf('P%02d',i),3 from n;
insert into dleave select 'Dr '||did,did,'Eye',null,null,case when did>'P10' then 'No' else 'Yes' end,3 from doctor where hid=3;
